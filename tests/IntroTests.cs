/*
 * Drives the title menu, the intro cartoon and direct scene, the intro chase, an older stage
 * driver, and the tutorial triggers through the Scene and Host helpers. The checks cover level
 * loads, Time.timeScale, CUVAni's pause state, and which children each step shows or hides. Stage
 * builds a runner scene with an enabled CCharacterController, UI text, quick-slot icons and a Main
 * Camera with CMainOpenScene, then returns a UI camera at x = 1000 for taps. Tutorial adds a
 * CEventOBjectTrigger with numbered step children. Input is simulated with Scene.Tap, Scene.Point
 * and Fire1 press/release, and levels are registered with Host.RegisterLevel together with a
 * builder for their contents.
 */
using System;
using UnityEngine;
using Xunit;

public class IntroTests : IDisposable
{
	public IntroTests() { Scene.Reset(); }
	public void Dispose() { Host.Clear(); }

	/// <summary>
	/// Unlike EnemyTests' helper, this one always adds a new Animation with 0.2 s clips. It returns
	/// the component so callers can set a default clip or add scripts beside it.
	/// </summary>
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

	/// <summary>
	/// A unit box at the origin used as a trigger collider; for most triggers only its name matters
	/// to the receiver ("1", "5", "EventTrigger").
	/// </summary>
	static Collider Trigger(string name) { return Scene.Box(name, Vector3.zero, Vector3.one).GetComponent<Collider>(); }

	/// <summary>
	/// Two tappable boxes at x = -2 and x = 2, on either side of the title camera's view axis.
	/// </summary>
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
		// Menu is registered as level 2's builder, so after the first tap loads level 2 the menu
		// objects exist again for the Tutorial tap, which loads level 1.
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
		// When the cartoon ends, startdirectscene is loaded. CReloadScripts has two AudioSources
		// there and still two after Stage1 loads.
		Clips(Scene.Make("Cartoon"), "Cartoon").gameObject.AddComponent<CStartDirectAni>();
		Host.RegisterLevel(5, "startdirectscene", DirectScene);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "startdirectscene"));
		Assert.Equal(2, CReloadScripts.Instance.GetComponents<AudioSource>().Length);
		GameObject cam = GameObject.Find("DirectCamera"), cart = GameObject.Find("Obj_Asset_CartFullA01"), pogo = GameObject.Find("Unit_RobotA01@PogoStick");
		// During the first 300 ms the camera and cart move toward lower x together, the cart
		// staying 2 units ahead of the camera.
		Host.RunFor(300);
		Assert.True(cam.transform.position.x < 0 && cart.transform.position.x < 2);
		Assert.Equal(cam.transform.position.x + 2, cart.transform.position.x, 3);
		Collider trigger = Trigger("EventTrigger");
		// The event trigger slows time to 0.3, tilts the cart to 25°, and launches the pogo
		// backward and up, no longer kinematic and running. It also disables the trigger.
		Host.Send(cam, "OnTriggerEnter", trigger);
		Assert.Equal(0.3f, Time.timeScale);
		Assert.Equal(25f, cart.transform.eulerAngles.z, 1);
		Assert.False(pogo.rigidbody.isKinematic);
		Assert.True(pogo.rigidbody.velocity.x < 0 && pogo.rigidbody.velocity.y > 0);
		Assert.True(pogo.animation["Player_Run"].enabled);
		Assert.False(trigger.enabled);
		// After the pogo is moved, the camera follows its x within one frame.
		pogo.transform.position += Vector3.left * 3;
		Host.Frame();
		Assert.Equal(pogo.transform.position.x, cam.transform.position.x);
		// Landing on StartPoint loads Stage1 and restores a time scale of 1.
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
		// A 60 s clip cannot finish within the test, so only the Fire1 release can be what loads
		// Stage1.
		cartoon["Cartoon"].clip.length = 60f;
		cartoon.gameObject.AddComponent<CStartDirectAni>();
		Host.RunFrames(2);
		Input.Release("Fire1");
		Host.Frame();
		Assert.Equal("Stage1", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	static CStartsceneEnemy Enemy(string path, Vector3 place)
	{
		GameObject go = Body(path, place);
		Clips(go, "Attack", "Run", "Idle");
		// The three emoticon children the enemy toggles. The chase test checks that "_f" is shown
		// on g2.
		foreach (string e in new[] { "enemy_emoticon_a", "enemy_emoticon_f", "enemy_emoticon_q" }) Scene.Make(path + "/" + e);
		return go.AddComponent<CStartsceneEnemy>();
	}

	[Fact]
	public void IntroChaseGoesThroughItsStepsOnTheTriggers()
	{
		Scene.Camera("Camera", new Vector3(0, 200, -10), "MainCamera");
		CStartScenePlayer player = Clips(Body("Player", new Vector3(0, 120, 6)), "Arrested", "Player_Run", "Idle").gameObject.AddComponent<CStartScenePlayer>();
		Body("6_0", Vector3.zero);
		Body("5_1", Vector3.zero);
		Transform cart = Body("Cart", new Vector3(0, 121, 6)).transform;
		cart.rigidbody.isKinematic = true;
		// The root of the created bone chain is Robonoid; the chase test checks that the Pelvis
		// dummy ends up on the player.
		GameObject robonoid = Scene.Make("Robonoid/Dummy01/Bip01/Bip01 Pelvis/dummy").transform.root.gameObject;
		Clips(robonoid, "Run", "Attack", "TimeOut").clip = robonoid.animation.GetClip("Run");
		Scene.Make("Robonoid/Fx_CG_Robonoid_Skill");
		Scene.Make("dummy").transform.position = new Vector3(-10, 120, 6);
		// Three hidden dummy enemies under "dummy"; the first is shown at step 8.
		foreach (string d in new[] { "dummy", "f", "s" }) Enemy("dummy/" + d, new Vector3(-10, 120, 6)).gameObject.SetActive(false);
		Scene.Make("Trigger_Crane2/FX_CG_MagneticField").SetActive(false);
		CStartsceneEnemy g1 = Enemy("g1", new Vector3(-4, 120, 6)), g2 = Enemy("g2", new Vector3(-6, 120, 6)), g3 = Enemy("g3", new Vector3(-8, 120, 6));
		Host.RunFrames(2);
		Assert.False(robonoid.activeSelf);
		// Trigger "1" on g1 sets player step 1 and shows g2's "_f" emoticon. The chase then
		// advances to step 4 by itself: the cart rises above 125, the magnetic field shows, g3 is
		// lifted as a kinematic body, and g1 reaches step 4.
		Host.Send(g1.gameObject, "OnTriggerStay", Trigger("1"));
		Assert.Equal(1, player.step);
		Assert.True(g2.transform.FindChild("enemy_emoticon_f").gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => player.step == 4));
		Assert.True(cart.position.y > 125);
		Assert.True(GameObject.Find("Trigger_Crane2/FX_CG_MagneticField"));
		Assert.True(g3.rigidbody.isKinematic && g3.transform.position.y > 120);
		Assert.Equal(4, g1.step);
		// Triggers "5" and "6" each set a step. Step 5 keeps 5_1 and frees the cart; step 6 sets
		// g2 and keeps 6_0.
		Host.Send(player.gameObject, "OnTriggerStay", Trigger("5"));
		Assert.Equal(5, player.step);
		Assert.True(GameObject.Find("5_1") && !cart.rigidbody.isKinematic);
		Host.Send(player.gameObject, "OnTriggerStay", Trigger("6"));
		Assert.Equal(6, g2.step);
		Assert.True(GameObject.Find("6_0"));
		Collider seven = Trigger("7");
		// Trigger "7" renames the collider to "9" and sets step 7. On the next frame Robonoid is
		// shown running, with its Pelvis dummy within 0.1 of the player.
		Host.Send(g1.gameObject, "OnTriggerStay", seven);
		Assert.Equal("9", seven.name);
		Assert.Equal(7, player.step);
		Host.Frame();
		Assert.True(robonoid.activeSelf && robonoid.animation["Run"].enabled);
		Assert.True(Vector3.Distance(robonoid.transform.FindChild("Dummy01/Bip01/Bip01 Pelvis/dummy").position, player.transform.position) < 0.1f);
		// Step 8 sets g1 to 8, spawns "Robot", plays TimeOut and shows the first dummy enemy at
		// step 8.
		Host.Send(player.gameObject, "OnTriggerStay", Trigger("8"));
		Assert.Equal(8, player.step);
		Assert.Equal(8, g1.step);
		Assert.True(GameObject.Find("Robot") && robonoid.animation["TimeOut"].enabled);
		Assert.True(g1.dummy[0].gameObject.activeSelf && g1.dummy[0].step == 8);
		Host.Frame();
		// Sending the same collider, now named "9", renames it back to "7". This returns the
		// player and the dummy to step 7 and hides Robonoid.
		Host.Send(g1.gameObject, "OnTriggerStay", seven);
		Assert.Equal("7", seven.name);
		Assert.Equal(7, player.step);
		Assert.Equal(7, g1.dummy[0].step);
		Assert.False(robonoid.activeSelf);
		Host.Frame();
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OlderStageDriverDropsZoneItemsPansPausesAndReplays()
	{
		Camera cam = Scene.Camera("Main Camera", new Vector3(144, 21, 66.87868f), "MainCamera");
		cam.orthographicSize = 20;
		CMainLogic logic = cam.gameObject.AddComponent<CMainLogic>();
		// Six item templates are parked at y = -50, each with a hidden outline child.
		for (int i = 0; i < 6; i++)
		{
			Scene.Make("item" + i + "/outline").SetActive(false);
			logic.generateitem.Add(Body("item" + i, new Vector3(0, -50, 0)));
			logic.generateitem[i].AddComponent<BoxCollider>();
		}
		Scene.Make("DisplaySpot");
		Scene.Make<TextMesh>("UI/Hud/diecount").text = "0";
		Camera ui = Scene.Camera("Uicam", new Vector3(1000, 0, -10));
		GameObject pause = Scene.Box("pausebutton", new Vector3(998, 0, 0), Vector3.one), replay = Scene.Box("replaybutton", new Vector3(1002, 0, 0), Vector3.one);
		Transform items = Scene.Make("ItemCamera").transform;
		GameObject player = Body("Player", new Vector3(150, 4, 6));
		player.AddComponent<Animation>();
		player.AddComponent<CCharacterController>().enabled = false;
		CLevelScripts.Instance.level = 2;
		// With this array only item5 copies are expected; no item0 copy appears.
		Scene.Make<CGenerateItem>("GenerateItem").gitems.Add(new CGeneItem(new Vector3(100, 0, 0), new Vector3(200, 10, 0), new[] { 0, 0, 0, 0, 0, 1 }));
		DateTime start = DateTime.Now;
		Host.Frame();
		GameObject item = GameObject.Find("item5(Clone)");
		// The first copy is renamed so that the second can be told apart; the second arrives
		// 950–1900 ms later.
		item.name = "first";
		Assert.True(Host.RunUntil(() => GameObject.Find("item5(Clone)")));
		Assert.InRange((DateTime.Now - start).TotalMilliseconds, 950, 1900);
		item = GameObject.Find("item5(Clone)");
		// Worked offset: apart from x, the copy is placed 19.3 below the camera and at z 13.215.
		// With the camera at y = 21, that puts it at y = 1.7.
		Assert.Equal(new Vector3(0, -19.3f, 13.215f - 66.87868f), item.transform.position - cam.transform.position - Vector3.right * (item.transform.position.x - cam.transform.position.x));
		// Only the first copy keeps its outline shown. Copies drift +0.15 in x per frame.
		Assert.True(GameObject.Find("first/outline") && !GameObject.Find("item5(Clone)/outline"));
		float x = item.transform.position.x;
		Host.Frame();
		Assert.Equal(x + 0.15f, item.transform.position.x, 3);
		Assert.Null(GameObject.Find("item0(Clone)"));
		// Raising the player by 2.5 lifts the camera above y = 21, and ItemCamera follows at the
		// camera's height minus 21.
		player.transform.position += Vector3.up * 2.5f;
		Assert.True(Host.RunUntil(() => cam.transform.position.y > 21.1f));
		Assert.Equal(cam.transform.position.y - 21, items.position.y, 3);
		// The first pause tap stops time: CUVAni is not done, the time scale is 0, and items stay
		// put. The second tap resumes.
		Scene.Tap(ui, pause);
		Assert.False(CUVAni.Instance.isdone);
		x = item.transform.position.x;
		Host.RunFrames(3);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(x, item.transform.position.x);
		Scene.Tap(ui, pause);
		Assert.True(CUVAni.Instance.isdone);
		// Replay counts a death (diecount becomes "1") and puts the player at a fixed respawn
		// point with the camera 10 behind. It also removes the item copies and leaves reset
		// cleared.
		Scene.Tap(ui, replay);
		Host.Frame();
		Assert.Equal("1", GameObject.Find("Hud/diecount").GetComponent<TextMesh>().text);
		Assert.Equal(new Vector3(153.1463f, 5.824512f, 6), player.transform.position);
		Assert.Equal(153.1463f - 10, cam.transform.position.x, 1);
		Assert.False(item || GameObject.Find("first"));
		Assert.False(player.GetComponent<CCharacterController>().reset);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Fourteen quick-slot icon names, all created inactive; the tutorials expect SteelBox to be
	/// shown when a slot is filled.
	/// </summary>
	static readonly string[] QuickIcons = { "SteelBox", "SteelPlate4", "SteelPlate3", "SteelPlate2", "SteelPlate1", "Coke", "ice", "Boost", "Balloon", "Prop_Booster", "JetPack", "SpringJump", "Pogo", "Remote" };

	/// <summary>A stage as the runner, CMainOpenScene and the tutorials look it up; returns the UI camera.</summary>
	static Camera Stage()
	{
		GameObject player = Body("Player", new Vector3(50, 1, 6));
		player.tag = "Player";
		player.AddComponent<BoxCollider>();
		Animation run = Clips(player, "Idle", "Player_Run");
		run.clip = run.GetClip("Player_Run");
		run["Player_Run"].wrapMode = WrapMode.Loop;
		for (int i = 0; i < 4; i++) player.AddComponent<AudioSource>();
		// Unlike the enemy fixture, this controller stays enabled, so the tutorial tests can see
		// the runner freeze and move again.
		player.AddComponent<CCharacterController>();
		foreach (string c in new[] { "Balloon", "Prop_Booster", "JetPack", "Shadow", "FlyPointac", "ShadowPoint", "Unit_RobotA01", "Unit_RobotA01_FallOff", "Fx_CG_TraceDust" }) Scene.Make("Player/" + c);
		Scene.Make<CGameEndPoint>("End");
		Scene.Make<CDisplayNavy>("UI/omega");
		Scene.Make<TextMesh>("UI/Tutorial_Text").gameObject.SetActive(false);
		Scene.Make<TextMesh>("UI/Title_Text").gameObject.SetActive(false);
		Scene.Make<TextMesh>("UI/Hud/diecount");
		Scene.Make<CLockControll>("UI/Hud/nonefever/locked");
		foreach (string c in QuickIcons) Scene.Make("UI/quick/Icon/" + c).SetActive(false);
		// Fourteen belt icon slots, one per quick-slot icon name.
		for (int i = 0; i < 14; i++) Scene.Make("UI/Icons/" + i);
		for (int i = 0; i < 3; i++) Scene.Make<AudioSource>("UI");
		Scene.Make("DisplaySpot");
		Scene.Make("Item_Generator");
		Scene.Make("ItemCamera");
		Camera main = Scene.Camera("Main Camera", new Vector3(44, 19, -10), "MainCamera");
		Scene.Make<MeshRenderer>("Main Camera/Fade");
		for (int i = 0; i < 2; i++) main.gameObject.AddComponent<AudioSource>();
		main.gameObject.AddComponent<CMainOpenScene>();
		return Scene.Camera("Uicam", new Vector3(1000, 0, -10));
	}

	/// <summary>
	/// Step children are numbered from 1, and only step 1 starts active. The body starts hidden.
	/// trigget_attribute selects the behaviour: these tests use 1 for step pages, 2 for the belt
	/// drop and 3 for the slot tutorials.
	/// </summary>
	static CEventOBjectTrigger Tutorial(int attribute, int steps)
	{
		for (int i = 1; i <= steps; i++) Scene.Make("Tutorial/body/object/step/" + i).SetActive(i == 1);
		Scene.Make("Tutorial/body").SetActive(false);
		CEventOBjectTrigger t = Scene.Make<CEventOBjectTrigger>("Tutorial");
		t.trigget_attribute = attribute;
		return t;
	}

	/// <summary>
	/// Releases Fire1 and advances one frame so the release is handled before the next assertion.
	/// </summary>
	static void Release() { Input.Release("Fire1"); Host.Frame(); }

	[Fact]
	public void TutorialStepsPauseTheRunnerUntilTheLastTap()
	{
		Stage();
		GameObject player = GameObject.Find("Player");
		CEventOBjectTrigger t = Tutorial(1, 2);
		Host.RunFrames(3);
		// Entering sets istutorialpause to 1 and shows the body at a fixed spot. For three frames
		// the runner neither moves nor animates, and CUVAni stays paused.
		Host.Send(t.gameObject, "OnTriggerEnter", player.GetComponent<Collider>());
		Assert.Equal(1, player.GetComponent<CCharacterController>().istutorialpause);
		Assert.Equal(new Vector3(96.48f, 119.5f, 6f), t.transform.FindChild("body").position);
		Host.Frame();
		float x = player.transform.position.x;
		Host.RunFrames(3);
		Assert.False(CUVAni.Instance.isdone || player.animation.isPlaying);
		Assert.Equal(x, player.transform.position.x);
		// Each release advances one step: the first removes step 1 and shows step 2. The last
		// release ends the pause, destroys the trigger and lets the runner move toward lower x
		// again.
		Release();
		Assert.Null(GameObject.Find("Tutorial/body/object/step/1"));
		Assert.True(GameObject.Find("Tutorial/body/object/step/2"));
		Release();
		Host.Frame();
		Assert.True(CUVAni.Instance.isdone && player.animation.isPlaying);
		Assert.Equal(0, player.GetComponent<CCharacterController>().istutorialpause);
		Assert.False(t);
		Host.RunFrames(3);
		Assert.True(player.transform.position.x < x);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TutorialPointShowsItsTextUntilATap()
	{
		Stage();
		GameObject player = GameObject.Find("Player");
		CTutoTriggerPoint point = Scene.Make<CTutoTriggerPoint>("Point");
		// "/return" is replaced with a newline on display: "Pick/returnup" becomes "Pick\nup" and
		// "Tap/returnhere" becomes "Tap\nhere".
		point.Title = "Pick/returnup";
		point.TextMessage = "Tap/returnhere";
		Host.RunFrames(3);
		Host.Send(point.gameObject, "OnTriggerEnter", player.GetComponent<Collider>());
		Host.Frame();
		// The point destroys itself on entry and pauses the game. The release hides both texts,
		// which GameObject.Find then no longer returns.
		Assert.False(CUVAni.Instance.isdone || point);
		Assert.Equal("Tap\nhere", GameObject.Find("UI/Tutorial_Text").GetComponent<TextMesh>().text);
		Assert.Equal("Pick\nup", GameObject.Find("UI/Title_Text").GetComponent<TextMesh>().text);
		float x = player.transform.position.x;
		Host.RunFrames(3);
		Assert.Equal(x, player.transform.position.x);
		Release();
		Assert.True(CUVAni.Instance.isdone);
		Assert.Null(GameObject.Find("UI/Tutorial_Text") ?? GameObject.Find("UI/Title_Text"));
		Assert.Empty(Host.Errors);
	}

	static bool On(string path) { return GameObject.Find("Tutorial/body/" + path); }

	[Fact]
	public void TutorialSlotTapFillsTheQuickSlotAndEndsThePause()
	{
		Camera ui = Stage();
		GameObject slot = Scene.Box("slotarea", new Vector3(1000, 0, 0), Vector3.one);
		CEventOBjectTrigger t = Tutorial(3, 2);
		foreach (string c in new[] { "nonetouch", "Icon", "touched", "slot1/Icon" }) Scene.Make("Tutorial/body/" + c).SetActive(c == "nonetouch" || c == "Icon");
		Scene.Make<CTutorialInputSlot>("Tutorial/body");
		Scene.Make<CTutorialInputSlotExample>("Tutorial/body");
		Host.Frame();
		Host.Send(t.gameObject, "OnTriggerEnter", GameObject.Find("Player").GetComponent<Collider>());
		// The demo cycles in three phases: touched with the slot icon, then nonetouch again, then
		// the icon back without the slot icon. The pause holds throughout.
		Assert.True(Host.RunUntil(() => On("touched") && On("slot1/Icon") && !On("nonetouch") && !On("Icon")));
		Assert.True(Host.RunUntil(() => On("nonetouch") && !On("touched")));
		Assert.True(Host.RunUntil(() => On("Icon") && !On("slot1/Icon")));
		Assert.False(CUVAni.Instance.isdone);
		Release();
		Assert.True(On("object/step/2") && !On("object/step/1"));
		// The slot box sits at the UI camera's x = 1000. Tapping it in step 2 ends the pause,
		// shows the SteelBox quick icon and destroys the trigger.
		Scene.Tap(ui, slot);
		Assert.True(CUVAni.Instance.isdone && GameObject.Find("UI/quick/Icon/SteelBox") && !t);
		Assert.Equal(0, GameObject.Find("Player").GetComponent<CCharacterController>().istutorialpause);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TutorialDragDropsTheItemAtTheDropPoint()
	{
		Camera ui = Stage(), main = Camera.main;
		CEventOBjectTrigger t = Tutorial(3, 1);
		foreach (string c in new[] { "flare 24", "body/0", "nonetouch", "touched/left", "touched/right", "slot1/Icon" }) Scene.Make("Tutorial/body/" + c);
		t.transform.position = new Vector3(40, 10, 6);
		Scene.Make("Tutorial/body/droppoint").transform.position = new Vector3(41, 10, 6);
		Transform body = Body("Tutorial/body/body", Vector3.zero).transform;
		body.rigidbody.isKinematic = true;
		body.rigidbody.useGravity = false;
		Scene.Make<CTutorialOutputSlot>("Tutorial/body");
		CTutorialOutputExample example = Scene.Make<CTutorialOutputExample>("Tutorial/body");
		// Shortening all three demo delays to 0.1 s keeps the example's drop, hide and slot phases
		// within RunUntil's limits.
		example.firstdelaytime = example.secdelaytime = example.thirddelaytime = 0.1f;
		Host.Frame();
		Host.Send(t.gameObject, "OnTriggerEnter", GameObject.Find("Player").GetComponent<Collider>());
		Host.Frame();
		// The UI camera is moved onto the main camera so that a slot box 20 ahead of it lies under
		// the pointer.
		ui.transform.position = main.transform.position;
		Assert.True(GameObject.Find("UI/quick/Icon/SteelBox"));
		// The demo body drops with gravity at the droppoint's x = 41. It is then hidden, made
		// kinematic, and the slot icon is shown.
		Assert.True(Host.RunUntil(() => body.rigidbody.useGravity));
		Assert.Equal(41, body.position.x, 0);
		Assert.True(Host.RunUntil(() => !body.gameObject.activeSelf && On("slot1/Icon") && body.rigidbody.isKinematic));
		GameObject slot = Scene.Box("slotarea", ui.transform.position + Vector3.forward * 20, Vector3.one);
		// Pressing over the slot spawns a body copy and hides the flare and the SteelBox icon.
		// Pointing the main camera at x = 41 moves the copy there; releasing drops it with gravity
		// and no children, ends the pause and empties the quick item.
		Scene.Point(ui, slot.transform.position);
		Input.Press("Fire1");
		Host.Frame();
		GameObject item = GameObject.Find("body(Clone)");
		Assert.False(On("flare 24") || GameObject.Find("UI/quick/Icon/SteelBox"));
		Scene.Point(main, new Vector3(41, 0, 0));
		Host.Frame();
		Assert.Equal(41, item.transform.position.x, 2);
		Release();
		Assert.True(item.rigidbody.useGravity && !item.rigidbody.isKinematic && item.transform.childCount == 0);
		Assert.True(CUVAni.Instance.isdone && !t);
		Assert.Null(main.GetComponent<CMainOpenScene>().getquickitem());
		Assert.Empty(Host.Errors);
	}

	static bool Shown(string path) { return GameObject.Find("Hint/" + path); }

	[Fact]
	public void TutorialHintsAndTheQuickSlotGuideLoop()
	{
		Stage();
		// The first letter decides the start state: nonetouch and slot1/Icon are shown, and the
		// touched and bomb children are hidden.
		foreach (string c in new[] { "nonetouch", "touched/left", "touched/right", "slot1/Icon", "bomb" }) Scene.Make("Hint/" + c).SetActive(c[0] != 'b' && c[0] != 't');
		Scene.Make("Hint/touched").SetActive(false);
		Scene.Make<CTutorialController>("Hint");
		Transform hand = Scene.Make("Guide/Touch").transform;
		Scene.Make("Guide/Point").transform.position = new Vector3(3, 4, 0);
		ParticleSystem wave = Scene.Make<ParticleSystem>("Guide/Ring/FX_UI_Hit/FXM_Shockwave2");
		CQucikSlotGuid guide = Scene.Make<CQucikSlotGuid>("Guide");
		// The guide first lets the shockwave finish. It then moves the hand to within 0.5 of Point
		// (3, 4, 0), and returns it to the origin as the wave plays again.
		guide.step1waittime = guide.step2waittime = 0.1f;
		wave.Play();
		Assert.True(Host.RunUntil(() => !wave.isPlaying));
		Assert.True(Host.RunUntil(() => Vector3.Distance(hand.position, new Vector3(3, 4, 0)) <= 0.5f));
		Assert.True(Host.RunUntil(() => wave.isPlaying && hand.position == Vector3.zero));
		// The hint cycle shows touched and bomb with DisplaySpot still present, then the left and
		// right hands. The bomb moves 10 along x between them. The cycle returns to nonetouch and
		// slot1/Icon, and by then DisplaySpot is destroyed.
		Assert.True(Host.RunUntil(() => Shown("touched") && Shown("bomb") && !Shown("nonetouch") && !Shown("slot1/Icon") && GameObject.Find("DisplaySpot")));
		Assert.True(Host.RunUntil(() => Shown("touched/left")));
		float x = GameObject.Find("Hint/bomb").transform.position.x;
		Assert.True(Host.RunUntil(() => Shown("touched/right"), 20000));
		Assert.Equal(x + 10, GameObject.Find("Hint/bomb").transform.position.x, 0);
		Assert.True(Host.RunUntil(() => Shown("nonetouch") && Shown("slot1/Icon") && !Shown("touched") && !Shown("bomb"), 20000));
		Assert.Null(GameObject.Find("DisplaySpot"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TutorialBeltItemDroppedOnTheTriggerEndsThePause()
	{
		Stage();
		foreach (string c in new[] { "Icon/0", "Disable", "body/guide", "body/fp", "body/rp" }) Scene.Make("UI/Icons/1/" + c);
		// fp sits one unit to the right of the body template; the template is kept inactive with
		// its CDisplayguide for copying.
		Scene.Make("UI/Icons/1/body/fp").transform.localPosition = Vector3.right;
		Scene.Make<BoxCollider2D>("UI/Icons/1/Icon");
		Body("UI/Icons/1/body", Vector3.zero).AddComponent<CDisplayguide>().gameObject.SetActive(false);
		Scene.Box("Ground", new Vector3(40, 0, 6), new Vector3(200, 1, 10));
		CEventOBjectTrigger t = Tutorial(2, 1);
		t.transform.position = new Vector3(42, 1, 6);
		Host.Frame();
		Host.Send(t.gameObject, "OnTriggerEnter", GameObject.Find("Player").GetComponent<Collider>());
		// Pressing at x = 45 after the trigger stops time and spawns a body copy. Its guide rests
		// at (45, 0.5, 6) and keeps y = 0.5 even when the pointer moves to x = 139.5.
		Scene.Point(Camera.main, new Vector3(45, 0, 0));
		Input.Press("Fire1");
		Host.RunFrames(2);
		Assert.Equal(0f, Time.timeScale);
		GameObject item = GameObject.Find("body(Clone)");
		Assert.Equal(new Vector3(45, 0.5f, 6), item.transform.FindChild("guide").position);
		Scene.Point(Camera.main, new Vector3(139.5f, 0, 0));
		Host.Frame();
		Assert.Equal(0.5f, item.transform.FindChild("guide").position.y);
		// Releasing over the trigger's x = 42 ends the pause, destroys the trigger and lets the
		// item fall as a non-kinematic body.
		Scene.Point(Camera.main, new Vector3(42, 0, 0));
		Release();
		Assert.True(CUVAni.Instance.isdone && !t && item.rigidbody.useGravity && !item.rigidbody.isKinematic);
		Assert.Equal(0, GameObject.Find("Player").GetComponent<CCharacterController>().istutorialpause);
		Assert.Empty(Host.Errors);
	}
}
