// Plain stand-in for the game engine (the UnityEngine 4.x API), so that the game's scripts
// build and run under a host loop; not the engine itself. Host is the stand-in's own part,
// for the host program and the tests: it runs frames in real time, sends the engine's
// messages, loads levels through scene builders and clears everything between tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		static Dictionary<int, string> levelNames = new Dictionary<int, string>();
		static Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static long lastFrame;
		internal static int pendingLevel = -1;
		internal static AsyncOperation pendingAsync;

		/// <summary>Milliseconds each frame sleeps, so that the scripts' clocks move.</summary>
		public static int FrameSleep = 10;
		/// <summary>Exceptions thrown by the scripts' messages, in order; the frames went on.</summary>
		public static List<Exception> Errors = new List<Exception>();
		/// <summary>Called each frame right after FixedUpdate, where the engine's physics step sends
		/// OnTriggerStay/OnCollisionStay: lasting contacts are sent from here.</summary>
		public static Action Contacts;

		public static void RegisterLevel(int index, string name, Action builder)
		{
			levelNames[index] = name;
			if (builder != null) builders[index] = builder;
		}

		internal static int LevelIndex(string name)
		{
			foreach (KeyValuePair<int, string> l in levelNames) if (l.Value == name) return l.Key;
			int index = Math.Max(2, levelNames.Count == 0 ? 2 : levelNames.Keys.Max() + 1);
			levelNames[index] = name;
			return index;
		}

		internal static List<Behaviour> Live(GameObject root)
		{
			List<Behaviour> found = new List<Behaviour>();
			if (root.activeInHierarchy) foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>()) if (b.enabledValue) found.Add(b);
			return found;
		}

		/// <summary>Calls a message method (private ones too) if the component has it.</summary>
		public static bool Call(Component c, string message, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), message, args.Length);
			if (m == null) return false;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Console.WriteLine(e.InnerException);
			}
			return true;
		}

		static MethodInfo Method(Type type, string name, int count)
		{
			if (methods.TryGetValue((type, name + count), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
			return methods[(type, name + count)] = found;
		}

		/// <summary>Sends a message (OnTriggerEnter, OnCollisionEnter, ...) to every live script of an object.</summary>
		public static void Send(GameObject go, string message, object arg)
		{
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
				if (b.enabledValue && go.activeInHierarchy) Call(b, message, arg);
		}

		/// <summary>Sends a message to every live script (OnApplicationFocus, OnApplicationQuit, ...).</summary>
		public static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, message, args);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour b && !b.destroyed) found.Add(b);
			return found;
		}

		static void Each(string message, Func<MonoBehaviour, bool> which)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (!b.destroyed && b.gameObject.activeInHierarchy && which(b)) Call(b, message);
		}

		public static void Frame()
		{
			long now = DateTime.Now.Ticks / 10000;
			float real = lastFrame == 0 ? FrameSleep / 1000f : Math.Min(now - lastFrame, 250) / 1000f;
			lastFrame = now;
			Time.unscaledDelta = real;
			Time.deltaTime = real * Time.timeScale;
			for (int pass = 0; pass < 10; pass++)
			{
				List<MonoBehaviour> fresh = Behaviours().Where(b => !b.awoken).ToList();
				if (fresh.Count == 0) break;
				foreach (MonoBehaviour b in fresh)
				{
					b.awoken = true;
					Call(b, "Awake");
					if (b.enabledValue && !b.destroyed) Call(b, "OnEnable");
				}
			}
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabledValue && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
			Each("FixedUpdate", b => b.enabledValue && b.started);
			Contacts?.Invoke();
			Each("Update", b => b.enabledValue && b.started);
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
				{
					go.GetComponent<Animation>()?.Advance(Time.deltaTime);
					foreach (AudioSource a in go.GetComponents<AudioSource>()) a.Advance(real);
				}
			Each("LateUpdate", b => b.enabledValue && b.started);
			DestroyQueued();
			Input.EndFrame();
			if (pendingAsync != null && (pendingAsync.progress += 0.25f) >= 1f)
			{
				pendingLevel = pendingAsync.level;
				pendingAsync.isDone = true;
				pendingAsync = null;
			}
			if (pendingLevel >= 0) Load();
			Thread.Sleep(FrameSleep);
		}

		static void DestroyQueued()
		{
			foreach (Object o in destroyQueue.ToArray())
			{
				if (o.destroyed) continue;
				if (o is GameObject go) { DestroyNow(go, go.activeInHierarchy); if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform); }
				else if (o is Component c)
				{
					if (c is Behaviour b && b.enabledValue && b.awoken && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
				else o.destroyed = true;
			}
			destroyQueue.Clear();
		}

		static void DestroyNow(GameObject go, bool live)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (live && c is Behaviour b && b.enabledValue && b.awoken) Call(b, "OnDisable");
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject, live && child.gameObject.activeSelfValue);
		}

		static void Load()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed) DestroyNow(go, go.activeInHierarchy);
			Application.loadedLevel = level;
			Application.loadedLevelName = levelNames.TryGetValue(level, out string name) ? name : "";
			if (builders.TryGetValue(level, out Action build)) build();
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

		public static void RunFor(int milliseconds)
		{
			long end = DateTime.Now.Ticks / 10000 + milliseconds;
			do Frame(); while (DateTime.Now.Ticks / 10000 < end);
		}

		/// <summary>Runs frames until the condition holds; false if the time limit passed first.</summary>
		public static bool RunUntil(Func<bool> condition, int limitMilliseconds = 10000)
		{
			long end = DateTime.Now.Ticks / 10000 + limitMilliseconds;
			while (!condition())
			{
				if (DateTime.Now.Ticks / 10000 > end) return false;
				Frame();
			}
			return true;
		}

		/// <summary>Removes every object and resets the engine's state, for the next test.</summary>
		public static void Clear()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go, false);
			objects.Clear();
			destroyQueue.Clear();
			levelNames.Clear();
			builders.Clear();
			Errors.Clear();
			Contacts = null;
			pendingLevel = -1;
			pendingAsync = null;
			lastFrame = 0;
			Time.timeScale = 1f;
			Input.Reset();
			Application.Reset();
			Screen.width = 1280;
			Screen.height = 720;
		}
	}
}
