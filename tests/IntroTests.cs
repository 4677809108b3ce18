using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class IntroTests : IDisposable
{
	public IntroTests() { Scene.Reset(); }
	public void Dispose() { Host.Clear(); }

	static Animation Clips(GameObject go, params string[] names)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string n in names) a.AddClip(new AnimationClip { name = n, length = 0.2f }, n);
		return a;
	}

	static GameObject Body(string path, Vector3 place)
	{
		GameObject go = Scene.Make(path);
		go.transform.position = place;
		go.AddComponent<Rigidbody>();
		return go;
	}

	static Collider Trigger(string name) { return Scene.Box(name, Vector3.zero, Vector3.one).GetComponent<Collider>(); }

	static void Menu()
	{
		Scene.Make<CMainScene>("Title");
		Scene.Camera("Title/Uicam", new Vector3(0, 0, -10));
		Scene.Box("OpenScene", new Vector3(-2, 0, 0), Vector3.one);
		Scene.Box("Tutorial", new Vector3(2, 0, 0), Vector3.one);
	}

	[Fact]
	public void TitleMenuTapsLoadTheGameAndTheTutorial()
	{
		Menu();
		Host.RegisterLevel(2, "game", Menu);
		Host.Frame();
		Scene.Tap(GameObject.Find("Title/Uicam").camera, GameObject.Find("OpenScene"));
		Host.Frame();
		Assert.Equal(2, Application.loadedLevel);
		Scene.Tap(GameObject.Find("Title/Uicam").camera, GameObject.Find("Tutorial"));
		Host.Frame();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(Host.Errors);
	}

	static void DirectScene()
	{
		Scene.Camera("DirectCamera", new Vector3(0, 5, -10), "MainCamera").gameObject.AddComponent<CDirectMainCamera>();
		Body("Obj_Asset_CartFullA01", new Vector3(2, 0, 0));
		Body("Unit_RobotA01@PogoStick", new Vector3(2, 1, 0)).rigidbody.isKinematic = true;
		Clips(Scene.Make("Unit_RobotA01@PogoStick"), "Player_Run").gameObject.AddComponent<CEventTarger>();
	}

	[Fact]
	public void CartoonLeadsThroughTheIntroSceneToStageOne()
	{
		Clips(Scene.Make("Cartoon"), "Cartoon").gameObject.AddComponent<CStartDirectAni>();
		Host.RegisterLevel(5, "startdirectscene", DirectScene);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "startdirectscene"));
		Assert.Equal(2, CReloadScripts.Instance.GetComponents<AudioSource>().Length);
		GameObject cam = GameObject.Find("DirectCamera"), cart = GameObject.Find("Obj_Asset_CartFullA01"), pogo = GameObject.Find("Unit_RobotA01@PogoStick");
		Host.RunFor(300);
		Assert.True(cam.transform.position.x < 0 && cart.transform.position.x < 2);
		Assert.Equal(cam.transform.position.x + 2, cart.transform.position.x, 3);
		Collider trigger = Trigger("EventTrigger");
		Host.Send(cam, "OnTriggerEnter", trigger);
		Assert.Equal(0.3f, Time.timeScale);
		Assert.Equal(25f, cart.transform.eulerAngles.z, 1);
		Assert.False(pogo.rigidbody.isKinematic);
		Assert.True(pogo.rigidbody.velocity.x < 0 && pogo.rigidbody.velocity.y > 0);
		Assert.True(pogo.animation["Player_Run"].enabled);
		Assert.False(trigger.enabled);
		pogo.transform.position += Vector3.left * 3;
		Host.Frame();
		Assert.Equal(pogo.transform.position.x, cam.transform.position.x);
		Host.Send(pogo, "OnCollisionEnter", new Collision(Scene.Make("StartPoint")));
		Host.Frame();
		Assert.Equal("Stage1", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(2, CReloadScripts.Instance.GetComponents<AudioSource>().Length);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TapSkipsTheCartoonToStageOne()
	{
		Animation cartoon = Clips(Scene.Make("Cartoon"), "Cartoon");
		cartoon["Cartoon"].clip.length = 60f;
		cartoon.gameObject.AddComponent<CStartDirectAni>();
		Host.RunFrames(2);
		Input.Release("Fire1");
		Host.Frame();
		Assert.Equal("Stage1", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}
}
