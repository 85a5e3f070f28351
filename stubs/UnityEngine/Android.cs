// Stand-in for the Unity engine (UnityEngine): the Android bridge. There is no Android player here:
// each constructor and call prints what was called through Engine.Log and does nothing.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_Name;

		internal AndroidJavaObject(string name) { m_Name = name; }

		internal static string Join(object[] args)
		{
			if (args == null) return "";
			var parts = new string[args.Length];
			for (int i = 0; i < args.Length; i++) parts[i] = args[i] is string s ? "\"" + s + "\"" : Convert.ToString(args[i]);
			return string.Join(", ", parts);
		}

		public void Call(string methodName, params object[] args)
		{
			Engine.Log("[Android] " + m_Name + "." + methodName + "(" + Join(args) + ")");
		}

		public T GetStatic<T>(string fieldName)
		{
			Engine.Log("[Android] " + m_Name + "." + fieldName);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_Name + "." + fieldName);
			return default(T);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
			Engine.Log("[Android] class " + className);
		}
	}
}
