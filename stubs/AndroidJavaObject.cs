// Stand-in for Unity's bridge to Java on an Android phone (AndroidJavaObject, AndroidJavaClass): there
// is no JVM here, so each construction and call is written to the log with its arguments.
using System.Linq;

namespace UnityEngine {

	public class AndroidJavaObject {

		protected string name;

		protected AndroidJavaObject () {
		}

		public AndroidJavaObject (string className, params object[] args) {
			name = className;
			Debug.Log("new " + Describe(className, args));
		}

		public void Call (string methodName, params object[] args) {
			Debug.Log(Describe(name + "." + methodName, args));
		}

		/// <summary>
		/// The returned object is a new stand-in named for the call that returned it.
		/// </summary>
		public T Call<T> (string methodName, params object[] args) {
			Call(methodName, args);
			return Returned<T>(Describe(name + "." + methodName, args));
		}

		/// <summary>
		/// A string field answers its own full name; an object field is a stand-in of that name.
		/// </summary>
		public T GetStatic<T> (string fieldName) {
			return Returned<T>(name + "." + fieldName);
		}

		public override string ToString () {
			return name;
		}

		static string Describe (string call, object[] args) {
			return call + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")";
		}

		static T Returned<T> (string what) {
			object value = typeof(T) == typeof(string) ? what : new AndroidJavaObject { name = what };
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {

		public AndroidJavaClass (string className) {
			name = className;
		}

		public T CallStatic<T> (string methodName, params object[] args) {
			return Call<T>(methodName, args);
		}
	}
}
