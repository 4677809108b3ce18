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
}

/// <summary>Scene 0 as CControllCI looks it up, and a NetWork object pointed at the server stand-in.</summary>
public class Splash : IDisposable
{
	public readonly GameServer.Server server = new GameServer.Server();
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
	public int Sent(string request) { return server.Requests.FindAll(r => r == request).Count; }
	public void Dispose() { Host.Clear(); server.Dispose(); }
}
