// Stand-in for the Unity engine's math types, in Unity's left-handed frame (x right, y up,
// z forward); System.Numerics does the quaternion and matrix arithmetic.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0f, 0f); } }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
		public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
		public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01 (t); }
		internal N.Vector3 ToNumerics () { return new N.Vector3 (x, y, z); }
		internal static Vector3 From (N.Vector3 v) { return new Vector3 (v.X, v.Y, v.Z); }
		public override string ToString () { return FormattableString.Invariant ($"({x:0.00}, {y:0.00}, {z:0.00})"); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		internal Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

		N.Quaternion ToNumerics () { return new N.Quaternion (x, y, z, w); }
		static Quaternion From (N.Quaternion q) { return new Quaternion (q.X, q.Y, q.Z, q.W); }

		/// <summary>Rotates z degrees around z, then x around x, then y around y, as Unity does.</summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			return From (N.Quaternion.CreateFromYawPitchRoll (y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		}

		public Vector3 eulerAngles {
			get {
				float sinX = Mathf.Clamp (2f * (w * x - y * z), -1f, 1f);
				float ex = (float)Math.Asin (sinX);
				float ey = (float)Math.Atan2 (2f * (w * y + x * z), 1f - 2f * (x * x + y * y));
				float ez = (float)Math.Atan2 (2f * (w * z + x * y), 1f - 2f * (x * x + z * z));
				return new Vector3 (Degrees (ex), Degrees (ey), Degrees (ez));
			}
		}
		static float Degrees (float radians) { return ((radians * Mathf.Rad2Deg) % 360f + 360f) % 360f; }

		internal static Quaternion Inverse (Quaternion q) { return From (N.Quaternion.Inverse (q.ToNumerics ())); }
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) { return From (N.Quaternion.Slerp (a.ToNumerics (), b.ToNumerics (), Mathf.Clamp01 (t))); }

		/// <summary>The rotation whose forward (z) axis is forward and whose y axis lies toward upwards.</summary>
		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards)
		{
			// A zero forward normalizes to NaN here, giving a NaN rotation; Unity instead logs
			// that the viewing vector is zero and returns the identity.
			var z = N.Vector3.Normalize (forward.ToNumerics ());
			var x = N.Vector3.Normalize (N.Vector3.Cross (upwards.ToNumerics (), z));
			var y = N.Vector3.Cross (z, x);
			var m = new N.Matrix4x4 (x.X, x.Y, x.Z, 0f, y.X, y.Y, y.Z, 0f, z.X, z.Y, z.Z, 0f, 0f, 0f, 0f, 1f);
			return From (N.Quaternion.CreateFromRotationMatrix (m));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) { return From (a.ToNumerics () * b.ToNumerics ()); }
		public static Vector3 operator * (Quaternion q, Vector3 v) { return Vector3.From (N.Vector3.Transform (v.ToNumerics (), q.ToNumerics ())); }
	}

	public struct Matrix4x4
	{
#pragma warning disable CS0414 // read by the struct's value equality
		/// <summary>
		/// Unlike Unity's Matrix4x4, which exposes its sixteen elements, this stub keeps them in
		/// one private field, so a matrix can only be built by TRS and compared by value.
		/// </summary>
		N.Matrix4x4 m;
#pragma warning restore CS0414

		/// <summary>Scales, then rotates, then translates.</summary>
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s)
		{
			return new Matrix4x4 {
				m = N.Matrix4x4.CreateScale (s.ToNumerics ()) * N.Matrix4x4.CreateFromQuaternion (new N.Quaternion (q.x, q.y, q.z, q.w))
					* N.Matrix4x4.CreateTranslation (pos.ToNumerics ())
			};
		}
	}

	public static class Mathf
	{
		internal const float Deg2Rad = (float)(Math.PI / 180.0);
		internal const float Rad2Deg = (float)(180.0 / Math.PI);
		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		internal static float Clamp01 (float value) { return Clamp (value, 0f, 1f); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Max (float a, float b) { return Math.Max (a, b); }
		public static float Min (float a, float b) { return Math.Min (a, b); }
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static float Floor (float f) { return (float)Math.Floor (f); }
		// Unity rounds halves to the even number, as Math.Round does.
		public static float Round (float f) { return (float)Math.Round (f); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float LerpAngle (float a, float b, float t)
		{
			// Turns the shorter way, as Unity does, except at exactly 180 degrees: a = 0, b = 180
			// gives (180 + 540) % 360 - 180 = -180 here, where Unity's LerpAngle keeps +180.
			float delta = ((b - a) % 360f + 540f) % 360f - 180f;
			return a + delta * Clamp01 (t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color (1f, 0f, 0f); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct LayerMask
	{
		int value;
		public static implicit operator int (LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		/// <summary>From min up to, not including, max.</summary>
		public static int Range (int min, int max) { return max <= min ? min : random.Next (min, max); }
	}
}
