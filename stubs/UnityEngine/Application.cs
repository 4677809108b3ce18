// Plain stand-in for the game engine (the UnityEngine 4.x API), so that the game's scripts
// build and run under a host loop; not the engine itself. The engine's services, kept plain:
// levels, time, input, screen, log and device values.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// The platform is fixed here, whatever the machine, unlike Unity, which reports the
		/// platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string dataPath, persistentDataPath;

		static Application() { Reset(); }
		internal static void Reset()
		{
			loadedLevel = 0;
			loadedLevelName = "";
			systemLanguage = SystemLanguage.English;
			string here = Path.Combine(AppContext.BaseDirectory, "Data").Replace('\\', '/');
			dataPath = persistentDataPath = here;
		}

		public static void LoadLevel(int level) { Host.pendingLevel = level; }
		public static void LoadLevel(string name) { Host.pendingLevel = Host.LevelIndex(name); }
		public static AsyncOperation LoadLevelAsync(int level) { return Host.pendingAsync = new AsyncOperation { level = level }; }
		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(Host.LevelIndex(name)); }
		/// <summary>
		/// Quit does nothing here, unlike a Unity player, which closes.
		/// </summary>
		public static void Quit() { }
	}

	public class AsyncOperation
	{
		internal int level;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		internal static float unscaledDelta;
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Input
	{
		static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
		public static Vector3 mousePosition;
		public static List<Touch> touches = new List<Touch>();

		/// <summary>Host: the button is pressed (GetButtonDown) for the next frame.</summary>
		public static void Press(string button) { down.Add(button); }
		/// <summary>Host: the button is released (GetButtonUp) for the next frame.</summary>
		public static void Release(string button) { up.Add(button); }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { EndFrame(); touches.Clear(); mousePosition = Vector3.zero; }

		public static bool GetButtonDown(string button) { return down.Contains(button); }
		public static bool GetButtonUp(string button) { return up.Contains(button); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int i) { return touches[i]; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}

	public static class Handheld { public static void Vibrate() { } }

	/// <summary>
	/// Load always gives null in this stub, unlike Unity, which returns the asset found at the
	/// path.
	/// </summary>
	public static class Resources { public static Object Load(string path) { return null; } }

	public static class QualitySettings { public static int vSyncCount; }

	public static class RenderSettings { public static Color ambientLight; }

	public class AndroidJavaObject
	{
		public void Call(string method, params object[] args) { }
		public T Call<T>(string method, params object[] args) { return default(T); }
		public T Get<T>(string field) { return default(T); }
		public T GetStatic<T>(string field) { return default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string name) { } }

	public class WWW
	{
		/// <summary>
		/// No request is made and bytes is always null, unlike Unity's WWW, which downloads from
		/// the url.
		/// </summary>
		public WWW(string url) { }
		public byte[] bytes { get { return null; } }
	}
}
