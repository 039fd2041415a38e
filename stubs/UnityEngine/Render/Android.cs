// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Java side; every
// call is logged through Debug.Log and returns default(T), as a device without the plug-in would
// give nothing back.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Log("new", className, args);
		}

		protected virtual string Kind { get { return "AndroidJavaObject"; } }
		void Log(string what, string member, object[] args)
		{
			Debug.Log(Kind + "(" + className + ")." + what + " " + member + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
		}
		public void CallStatic(string methodName, params object[] args) { Log("CallStatic", methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Log("CallStatic", methodName, args); return default(T); }
		public T GetStatic<T>(string fieldName) { Log("GetStatic", fieldName, null); return default(T); }
		public void Dispose() { }
		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		protected override string Kind { get { return "AndroidJavaClass"; } }
	}
}
