// Stand-in for Unity's Android bridge: AndroidJavaClass/AndroidJavaObject reaching the stand-in device (UnityEngine)
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		internal AndroidJavaObject(string className) { this.className = className; }

		/// <summary>
		/// Any call reaches Device by method name alone, whatever the class; Unity calls the Java
		/// method through JNI.
		/// </summary>
		public void Call(string methodName, params object[] args) { Device.Call(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)Device.Convert(Device.Call(methodName, args), typeof(T)); }
		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			Host.Print("[device] " + className + "." + fieldName + " asked");
			return default(T);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
