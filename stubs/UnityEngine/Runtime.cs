// Stand-in for Unity's Time, Debug, Application and Screen (UnityEngine)
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float mTime, mDelta;
		static int mFrames;
		public static float time { get { return mTime; } }
		public static float deltaTime { get { return mDelta; } }
		public static int frameCount { get { return mFrames; } }
		internal static void Advance(float dt)
		{
			mDelta = dt;
			mTime += mDelta;
			mFrames++;
		}
		internal static void Reset() { mTime = 0; mDelta = 0; mFrames = 0; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Host.Print("[warning] " + message); }
		public static void LogError(object message) { Host.Print("[error] " + message); }
		internal static void LogException(Exception e) { Host.Print("[exception] " + e); }
	}

	public static class Application
	{
		static string mPersistent = Path.Combine(Path.GetTempPath(), "ClawGame");
		/// <summary>
		/// Always reports Android in this stub, whereas Unity reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get { return mPersistent; } set { mPersistent = value; PlayerPrefs.Reload(); } }
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Host.pendingLevel = name;
			return Host.pendingLevelOp = new AsyncOperation();
		}
		public static void Quit() { Host.Print("[application] quit"); Host.Quit(); }
		/// <summary>
		/// Only prints the URL in this stub, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("[open url] " + url); }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 800;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}
}
