// Stand-in for the device's Java side (AndroidJavaObject, AndroidJavaClass), plain: it prints
// each call made on it and hands back a string or an object named after the member where the
// scripts use the result.
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject (string className, params object[] args) { this.className = className; }

		public void Call (string methodName, params object[] args) { Log (methodName, args); }
		public T Call<T> (string methodName, params object[] args) { return Log<T> (methodName, args); }
		public T CallStatic<T> (string methodName, params object[] args) { return Log<T> (methodName, args); }
		public T GetStatic<T> (string fieldName) { return Result<T> (fieldName); }
		public override string ToString () { return className; }

		T Log<T> (string methodName, object[] args)
		{
			Log (methodName, args);
			return Result<T> (methodName);
		}

		void Log (string methodName, object[] args)
		{
			Engine.Log ("[android] " + className + "." + methodName + "(" + string.Join (", ", args.Select (a => a?.ToString ())) + ")");
		}

		T Result<T> (string member)
		{
			string qualified = className + "." + member;
			return (T)(typeof(T) == typeof(string) ? qualified : (object)new AndroidJavaObject (qualified));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className) { }
	}
}
