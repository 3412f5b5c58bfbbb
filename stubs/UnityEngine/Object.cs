// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): plain C#, headless, written from the scripts' calls.
// The life cycle that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None, HideAndDontSave = 61 }

	public class Object
	{
		internal bool destroyed;
		string objectName;
		public HideFlags hideFlags;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// Unity's null rule: a destroyed object equals null and is false.
		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Compares references only, so a destroyed object does not Equals (null) here, while
		/// Unity's Equals, like its ==, counts a destroyed object as null.
		/// </summary>
		public override bool Equals (object other) { return ReferenceEquals (this, other); }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static void Destroy (Object obj, float t = 0f) { Engine.Destroy (obj, t); }
		public static void DontDestroyOnLoad (Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}
		public static Object FindObjectOfType (Type type)
		{
			return Engine.Live ().SelectMany (go => go.components).FirstOrDefault (c => type.IsInstanceOfType (c));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool keepOnLoad;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.objects.Add (this);
		}

		internal bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			if (activeSelf == value)
				return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!Engine.loading && was != activeInHierarchy)
				Engine.Activate (this, value);
		}

		public T AddComponent<T> () where T : Component
		{
			var c = (T)Activator.CreateInstance (typeof(T), true);
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour b && !Engine.loading && activeInHierarchy)
				Engine.Wake (b);
			return c;
		}

		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof(T)); }
		public Component GetComponent (Type type) { return components.FirstOrDefault (c => !c.destroyed && type.IsInstanceOfType (c)); }
		public T[] GetComponents<T> () where T : Component { return components.OfType<T> ().Where (c => !c.destroyed).ToArray (); }
		public Component GetComponent (string type) { return components.FirstOrDefault (c => !c.destroyed && c.GetType ().Name == type); }
		/// <summary>
		/// Any string is just compared; Unity's CompareTag reports an error for a tag that is not
		/// defined.
		/// </summary>
		public bool CompareTag (string tag) { return this.tag == tag; }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public void SendMessage (string methodName)
		{
			foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
				Engine.Call (b, methodName);
		}

		/// <summary>
		/// Compares whole names; Unity's Find also reads a name containing '/' as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find (string name) { return Engine.Live ().FirstOrDefault (go => go.name == name); }
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.Live ().FirstOrDefault (go => go.tag == tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public bool CompareTag (string tag) { return gameObject.CompareTag (tag); }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
		public Component GetComponent (string type) { return gameObject.GetComponent (type); }
		public Component GetComponentInChildren (Type type)
		{
			if (!gameObject.activeInHierarchy)
				return null;
			return gameObject.GetComponent (type) ?? transform.children.Select (c => c.GetComponentInChildren (type)).FirstOrDefault (c => c != null);
		}
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public bool useGUILayout = true;

		public void StartCoroutine (IEnumerator routine) { Engine.StartCoroutine (this, routine); }
		public void StopCoroutine (IEnumerator routine) { Engine.routines.RemoveAll (r => r.routine == routine); }
		/// <summary>The string forms run the named method; StopCoroutine (string) stops only what the string form started.</summary>
		public void StartCoroutine (string methodName)
		{
			var method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Engine.StartCoroutine (this, (IEnumerator)method.Invoke (this, null), methodName);
		}
		public void StopCoroutine (string methodName) { Engine.routines.RemoveAll (r => r.owner == this && r.name == methodName); }
		public void Invoke (string methodName, float time) { Engine.invokes.Add (new Engine.Pending (this, methodName, Engine.time + time)); }
		public static void print (object message) { Engine.Log (message == null ? "Null" : message.ToString ()); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
				position = p;
				rotation = r;
			}
		}
		internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Vector3 position {
			// This Transform has no scale, so a child's world position is only rotated and offset
			// by its parents, where Unity also scales it by theirs.
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		internal Vector3 TransformPoint (Vector3 point) { return position + rotation * point; }
		public Vector3 TransformPoint (float x, float y, float z) { return TransformPoint (new Vector3 (x, y, z)); }
		public void LookAt (Transform target) { LookAt (target, Vector3.up); }
		public void LookAt (Transform target, Vector3 worldUp) { rotation = Quaternion.LookRotation (target.position - position, worldUp); }
		public Transform FindChild (string name) { return children.FirstOrDefault (c => c.name == name); }
	}
}
