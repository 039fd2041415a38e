// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass, the device's Java side: every
// call is logged through Debug.Log. The game's plug-in class com.selvavik.unityplugins.SelvavikNative
// acts as on a device whose user allows what is asked: grantPermission(activity, permission) grants
// it and answers "PERMISSION_GRANTED" through UnitySendMessage to the object "SelvavikNative"
// (method permissionRequestCallbackInternal); permissionGranted(activity, permission) says whether
// it was granted (on this device: the save folder's). Other calls return default(T), as a device without that plug-in would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		const string PluginClass = "com.selvavik.unityplugins.SelvavikNative";
		static readonly HashSet<string> grantedPermissions = new HashSet<string>();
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
		public void CallStatic(string methodName, params object[] args)
		{
			Log("CallStatic", methodName, args);
			if (className == PluginClass && methodName == "grantPermission")
			{
				grantedPermissions.Add(Permission(args[1]));
				UnitySendMessage("SelvavikNative", "permissionRequestCallbackInternal", "PERMISSION_GRANTED");
			}
		}
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Log("CallStatic", methodName, args);
			if (className == PluginClass && methodName == "permissionGranted") return (T)(object)grantedPermissions.Contains(Permission(args[1]));
			return default(T);
		}
		static string Permission(object permission) { return Application.persistentDataPath + "|" + permission; }
		public T GetStatic<T>(string fieldName) { Log("GetStatic", fieldName, null); return default(T); }
		public void Dispose() { }
		public override string ToString() { return className; }

		/// <summary>The Java side's message to a scene object, as UnityPlayer.UnitySendMessage delivers it.</summary>
		static void UnitySendMessage(string objectName, string methodName, string message)
		{
			var target = Engine.SceneObjects().FirstOrDefault(g => g.name == objectName);
			if (target != null) target.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		protected override string Kind { get { return "AndroidJavaClass"; } }
	}
}
