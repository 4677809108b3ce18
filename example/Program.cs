// The start: plays the engine's part for scene 0, the splash, and no more. It starts the
// game-server stand-in on a free loopback port, builds the objects CControllCI looks up and
// a NetWork object whose CNetWork points at the stand-in, then runs frames, printing what
// the splash shows and the level it loads. It ends when level 1 loads or the splash stops
// on a panel.
using System;
using UnityEngine;

static class Program
{
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static int Main()
	{
		using GameServer.Server server = new GameServer.Server();
		server.Start();
		Console.WriteLine("game-server stand-in on " + server.Address + ", version " + server.Version);
		Host.RegisterLevel(0, "splash", null);
		Host.RegisterLevel(1, "stageselect", () => Console.WriteLine("level 1 loaded: " + Application.loadedLevelName));

		new GameObject("NewEffect");
		GameObject splash = new GameObject("CI");
		GameObject bar = Child(Child(splash, "Img"), "progressbar");
		bar.AddComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
		GameObject maintenance = Child(splash, "maintence");
		Child(maintenance, "date").AddComponent<TextMesh>();
		Child(maintenance, "time").AddComponent<TextMesh>();
		maintenance.SetActive(false);
		Child(splash, "Notice").SetActive(false);
		Child(splash, "Version").SetActive(false);
		splash.transform.FindChild("Img").gameObject.SetActive(false);
		splash.AddComponent<CControllCI>().time = 2f;
		new GameObject("NetWork").AddComponent<CNetWork>().serveraddress = server.Address;

		string shown = null;
		for (long end = DateTime.Now.Ticks / 10000 + 20000; DateTime.Now.Ticks / 10000 < end && Application.loadedLevel != 1;)
		{
			Host.Frame();
			string now = Describe();
			if (now != shown) Console.WriteLine(shown = now);
			if (GameObject.Find("Version") != null || GameObject.Find("Notice") != null || GameObject.Find("maintence") != null) break;
		}
		Console.WriteLine("requests the server received: " + string.Join("; ", server.Requests));
		Console.WriteLine("loaded level: " + Application.loadedLevel);
		return Application.loadedLevel == 1 ? 0 : 1;
	}

	static string Describe()
	{
		GameObject bar = GameObject.Find("Img/progressbar");
		string text = "splash: connected " + CNetWork.Instance.isConnect() + ", network state " + CNetWork.Instance.getNetworkState();
		if (bar != null) text += ", progress bar right edge " + bar.GetComponent<MeshFilter>().mesh.vertices[1].x;
		GameObject maintenance = GameObject.Find("maintence");
		if (maintenance != null) text += ", maintenance " + maintenance.transform.FindChild("date").GetComponent<TextMesh>().text + " " + maintenance.transform.FindChild("time").GetComponent<TextMesh>().text;
		if (GameObject.Find("Notice") != null) text += ", Notice shown";
		if (GameObject.Find("Version") != null) text += ", Version panel shown";
		return text;
	}
}
