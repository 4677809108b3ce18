// Test helper: builds the objects a job looks up and drives the engine stand-in's host loop.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scene
{
	static Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();

	/// <summary>Clears the engine and points Application.dataPath into a new temporary folder.</summary>
	public static string Reset()
	{
		Host.Clear();
		roots.Clear();
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Application.dataPath = dir + "/Data";
		return dir;
	}

	/// <summary>The object at "a/b/c", made with its parents where they are missing.</summary>
	public static GameObject Make(string path)
	{
		Transform t = null;
		foreach (string part in path.Split('/'))
		{
			Transform next = t == null ? (roots.TryGetValue(part, out GameObject r) && r ? r.transform : null) : t.FindChild(part);
			if (next == null)
			{
				next = new GameObject(part).transform;
				if (t == null) roots[part] = next.gameObject; else next.parent = t;
			}
			t = next;
		}
		return t.gameObject;
	}

	public static T Make<T>(string path) where T : Component { return Make(path).AddComponent<T>(); }

	/// <summary>An orthographic camera at the place, looking toward +z (tag "MainCamera" for Camera.main).</summary>
	public static Camera Camera(string path, Vector3 place, string tag = "Untagged")
	{
		Camera cam = Make<Camera>(path);
		cam.transform.position = place;
		cam.tag = tag;
		return cam;
	}

	/// <summary>Puts the pointer over a world point as the camera sees it.</summary>
	public static void Point(Camera cam, Vector3 world) { Input.mousePosition = cam.WorldToScreenPoint(world); }

	/// <summary>A press (GetButtonDown "Fire1") in one frame and a release (GetButtonUp) in the next, over the object.</summary>
	public static void Tap(Camera cam, GameObject target)
	{
		Point(cam, target.transform.position);
		Input.Press("Fire1");
		Host.Frame();
		Point(cam, target.transform.position);
		Input.Release("Fire1");
		Host.Frame();
	}

	/// <summary>An object with a box collider, for taps and contacts.</summary>
	public static GameObject Box(string path, Vector3 place, Vector3 size)
	{
		GameObject go = Make(path);
		go.transform.position = place;
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}
}

/// <summary>A test's server stand-in: what it received, and its end.</summary>
public abstract class Served : IDisposable
{
	public readonly GameServer.Server server = new GameServer.Server();
	public int Sent(string request) { return server.Requests.FindAll(r => r == request).Count; }
	public void Dispose() { Host.Clear(); server.Dispose(); }
}

/// <summary>Scene 0 as CControllCI looks it up, and a NetWork object pointed at the server stand-in.</summary>
public class Splash : Served
{
	public readonly GameObject root;
	public readonly CNetWork net;

	public Splash(float time = 0.3f, bool listening = true)
	{
		Scene.Reset();
		if (listening) server.Start();
		Scene.Make("NewEffect");
		Scene.Make<MeshFilter>("CI/Img/progressbar").mesh.vertices = new Vector3[4];
		Scene.Make<TextMesh>("CI/maintence/date");
		Scene.Make<TextMesh>("CI/maintence/time");
		Scene.Make("CI/Notice").SetActive(false);
		Scene.Make("CI/Version").SetActive(false);
		Scene.Make("CI/maintence").SetActive(false);
		root = Scene.Make("CI");
		root.AddComponent<CControllCI>().time = time;
		net = Scene.Make<CNetWork>("NetWork");
		net.serveraddress = server.Address;
		Host.RegisterLevel(1, "stageselect", null);
	}

	public bool Shown(string child) { return root && root.transform.FindChild(child).gameObject.activeSelf; }
}

/// <summary>CNetWork connected to the server stand-in, as the splash leaves it: the version check sent.
/// Data reaches it only through Push, as the protocol allows.</summary>
public class Online : Served
{
	public readonly CNetWork net;

	public Online()
	{
		server.Start();
		net = Scene.Make<CNetWork>("NetWork");
		net.serveraddress = server.Address;
		UnityEngine.Object.DontDestroyOnLoad(net);
		net.Init();
		Host.RunUntil(() => server.Requests.Count > 0);
	}

	/// <summary>Pushes the messages and runs frames until the condition holds (false if it never did).</summary>
	public bool Push(Func<bool> until, params string[] messages)
	{
		foreach (string m in messages) server.Push(m);
		return Host.RunUntil(until);
	}

}
