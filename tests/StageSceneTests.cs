/*
 * Builds a level-2 stage scene on top of the objects that stage select hands on, then drives it
 * frame by frame to check the stage scripts. The StageScene constructor pushes session data and
 * waits until CNetWork holds a last distance. It then creates the stage button, the carried
 * "ui(clone)" and CReloadScripts, marks them to survive the load, registers Build for level 2 and
 * loads it. Build lays out the runner, ground, cameras, HUD and icon slots, and last calls the
 * test's own callback so that extra objects join the scene before its first frames. Each test then
 * taps, triggers or waits through Host and reads the results from the scene, CReloadScripts and
 * CNetWork.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A stage ("Stage1", a level above 1) built as CMainOpenScene and its parts look it up, loaded after the
/// objects scene 1 hands on: CNetWork (connected, with `info` and `stagename`), the "ui(clone)" and CReloadScripts.</summary>
public class StageScene : IDisposable
{
	/// <summary>
	/// Edge panels made under both the carried "ui(clone)" and the stage "UI", so both hold the
	/// same child paths.
	/// </summary>
	static readonly string[] Sides = { "upside", "rightside", "downside", "lesftside" };
	/// <summary>
	/// Quick-slot icon names by item index: entry i names UI/quick/Icon/&lt;name&gt; for icon slot
	/// i. So index 0 is "SteelBox", which T3 expects after "0" items, and index 5 is "Coke", which
	/// T1 expects for startslotitem 5.
	/// </summary>
	static readonly string[] Icons = { "SteelBox", "SteelPlate4", "SteelPlate3", "SteelPlate2", "SteelPlate1", "Coke", "ice", "Boost", "Balloon", "Prop_Booster", "JetPack", "SpringJump", "Pogo", "Remote" };
	/// <summary>
	/// Holds the connected CNetWork for the whole test; Dispose releases it.
	/// </summary>
	public readonly Online online;
	/// <summary>
	/// These fields are filled by Build while the constructor's LoadLevel runs, so they are null
	/// before then.
	/// </summary>
	public CMainOpenScene main;
	public Camera cam, uicam;
	public GameObject player, ui;
	public CCharacterController runner;
	/// <summary>
	/// Test callback run at the end of Build, after every standard object exists, so it can add to
	/// the scene or look objects up in it.
	/// </summary>
	readonly Action build;

	/// <summary>
	/// messages are pushed before the load, carry may change CNetWork before the stage starts, and
	/// build extends the scene; any of the three may be left out.
	/// </summary>
	public StageScene(string[] messages = null, Action<CNetWork> carry = null, Action build = null)
	{
		// Starts from an empty scene so that nothing from an earlier test is found by name.
		Scene.Reset();
		online = new Online();
		this.build = build;
		// Appends "udd : 120|2" to the messages and waits until lastdistance is non-empty, so the
		// data is in CNetWork before any scene object reads it; with no messages only that one
		// line is sent.
		Assert.True(online.Push(() => online.net.lastdistance.Length > 0, (messages ?? new string[0]).Append("udd : 120|2").ToArray()));
		CStageInfo info = Scene.Make<CStageInfo>("UI_StageSelect/stage1");
		info.enabled = false; // the stage button, started and left behind in scene 1
		info.stage = "Stage1";
		Scene.Make<TextMesh>("UI_StageSelect/stage1/number").text = "1";
		// The stage list the stage scripts read holds just this one button.
		online.net.info = new[] { info };
		online.net.stagename = "stage1";
		foreach (string side in Sides) Scene.Make("ui(clone)/" + side);
		// Already marked as started; T1 checks that the stage's own UI has isstart set once the
		// carried copy is gone.
		Scene.Make<CUIAnimation>("ui(clone)").isstart = true;
		// DontDestroyOnLoad keeps these three objects across LoadLevel, as if they were handed on
		// from scene 1; without it they would be gone before the stage starts.
		UnityEngine.Object.DontDestroyOnLoad(Scene.Make("ui(clone)"));
		UnityEngine.Object.DontDestroyOnLoad(Scene.Make("UI_StageSelect"));
		UnityEngine.Object.DontDestroyOnLoad(CReloadScripts.Instance);
		// Runs before the load, so whatever it sets is what the stage reads on its first frame.
		carry?.Invoke(online.net);
		// Build fills level 2, named "Stage1"; T5 loads that name again and gets a fresh Build.
		Host.RegisterLevel(2, "Stage1", Build);
		Application.LoadLevel("Stage1");
		// Two frames let the new scene's objects start before the test looks at them.
		Host.RunFrames(2);
	}

	void Build()
	{
		player = Scene.Make("Player");
		player.tag = "Player";
		// The runner starts at (100, 0, 6). T1 expects this as the first save position and the
		// camera at x 94, six units behind it.
		player.transform.position = new Vector3(100, 0, 6);
		player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>();
		// Parts the controller needs from the start stay active; the power-up and crash models
		// below start inactive.
		foreach (string part in new[] { "Shadow", "FlyPointac", "ShadowPoint", "Unit_RobotA01" }) Scene.Make("Player/" + part);
		foreach (string part in new[] { "Balloon", "Prop_Booster", "JetPack", "Fx_CG_TraceDust", "Unit_RobotA01_Crashed", "Unit_RobotA01_FallOff", "Uint_RobotA01_BurnDie" })
			Scene.Make("Player/" + part).SetActive(false);
		Animation anim = player.AddComponent<Animation>();
		foreach (string clip in new[] { "Idle", "Player_Run" }) anim.AddClip(new AnimationClip { name = clip, wrapMode = WrapMode.Loop }, clip);
		// Six sources on the runner; T12 expects every one of them muted when sound is off.
		for (int i = 0; i < 6; i++) player.AddComponent<AudioSource>();
		runner = player.AddComponent<CCharacterController>();
		// A floor 1000 units wide under the runner's line at z 6, so the runner can move without
		// falling.
		Scene.Box("Ground", new Vector3(100, -1, 6), new Vector3(1000, 1, 20));
		Scene.Make<CGameEndPoint>("stage1");
		cam = Scene.Camera("Main Camera", new Vector3(0, 0, -50), "MainCamera");
		cam.gameObject.AddComponent<AudioSource>();
		cam.gameObject.AddComponent<AudioSource>();
		Scene.Make<MeshRenderer>("Main Camera/Fade").gameObject.SetActive(false);
		// CMainOpenScene sits on the main camera, which is why the tests reach main through the
		// camera.
		main = cam.gameObject.AddComponent<CMainOpenScene>();
		// The UI camera sits at y 1000, where UI is placed apart from the stage. Taps on UI
		// buttons are aimed through this camera.
		uicam = Scene.Camera("Uicam", new Vector3(0, 1000, -50));
		uicam.gameObject.AddComponent<AudioSource>();
		foreach (string name in new[] { "ItemCamera", "DisplaySpot", "Item_Generator" }) Scene.Make(name);
		Scene.Make<CFriendSignDisplay>("Friends_Sign_Display");
		Scene.Make<TextMesh>("Friends_Sign_Display/name");
		Scene.Make<TextMesh>("Friends_Sign_Display/distance");

		ui = Scene.Make("UI");
		for (int i = 0; i < 3; i++) ui.AddComponent<AudioSource>();
		foreach (string side in Sides) Scene.Make("UI/" + side);
		// These UI parts are shown at the start; the list below starts hidden.
		foreach (string name in new[] { "c_result", "Hud/stage_name/campaign", "gold/3", "quick/fill", "Title_Text", "fevermode", "displaygetitem/items/gold" }) Scene.Make("UI/" + name);
		foreach (string name in new[] { "Tutorial_Text", "Hud/stage_name/hard", "Hud/nonefever/emlight", "quick/empty", "save", "displaygetitem", "displaygetitem/items/Coke", "displaygetitem/items/Gold" })
			Scene.Make("UI/" + name).SetActive(false);
		Scene.Make<TextMesh>("UI/Hud/diecount");
		Scene.Make<TextMesh>("UI/displaygetitem/items/gold/text");
		Scene.Make<MeshRenderer>("UI/Hud/stage_name/2/0");
		Scene.Make<MeshRenderer>("UI/Hud/stage_name/2/1");
		Scene.Make<CImageNumber>("UI/Hud/stage_name/2");
		Scene.Make<CLockControll>("UI/Hud/nonefever/locked").transform.localPosition = new Vector3(18, 0, 0);
		// T6 checks this marker's local x as the runner moves toward the end.
		Scene.Make<CDisplayNavy>("UI/omega").target = "Omega";
		Scene.Make<CDisplayNavy>("UI/savenavy").gameObject.SetActive(false);
		// Each result slot starts with its buttons hidden and its Black cover shown; T4 expects
		// slot 2 to flip both once the result opens.
		for (int i = 1; i <= 5; i++) Scene.Make("UI/result/items/boost_items" + i + "/buttons").SetActive(false);
		for (int i = 1; i <= 5; i++) Scene.Make("UI/result/items/boost_items" + i + "/Black");
		Scene.Make<CBoostItemManage>("UI/result/items");
		Scene.Make("UI/result").SetActive(false);
		// Fourteen icon slots, one per Icons entry. Each has a 2D collider on its Icon for picking
		// and a hidden, kinematic body with guide parts.
		for (int i = 0; i < 14; i++)
		{
			string icon = "UI/Icons/" + i;
			Scene.Make<BoxCollider2D>(icon + "/Icon");
			Scene.Make(icon + "/Icon/light").SetActive(false);
			Scene.Make(icon + "/Disable");
			foreach (string part in new[] { "guide", "fp", "rp" }) Scene.Make(icon + "/body/" + part);
			Scene.Make<CDisplayguide>(icon + "/body");
			Scene.Make<Rigidbody>(icon + "/body").isKinematic = true;
			Scene.Make(icon + "/body").SetActive(false);
			Scene.Make("UI/quick/Icon/" + Icons[i]).SetActive(false);
		}
		// The stage UI faces the camera turned about y, so the belt runs toward its local -x.
		ui.transform.position = new Vector3(0, 1000, 0);
		ui.transform.Rotate(0, 180, 0);
		// Buttons are boxes at world points near y 1000, in front of uicam, so Scene.Tap can hit
		// them; slotarea is the quick-slot target tapped in T3.
		Scene.Box("UI/pausebutton", new Vector3(-6, 1004, 0), Vector3.one);
		Scene.Box("UI/replaybutton", new Vector3(-4, 1004, 0), Vector3.one);
		Scene.Box("UI/slotarea", new Vector3(6, 996, 0), Vector3.one);
		Scene.Box("UI/save/savebutton", new Vector3(0, 1003, 0), Vector3.one);
		ui.AddComponent<CUIAnimation>();
		build?.Invoke();
	}

	/// <summary>
	/// FindChild takes a slash path below UI and also finds inactive children; a missing path fails
	/// with a null reference on .gameObject.
	/// </summary>
	public GameObject UI(string path) { return ui.transform.FindChild(path).gameObject; }
	public bool Shown(string path) { return UI(path).activeSelf; }
	/// <summary>
	/// The runner's collider, passed as the argument of the OnTriggerEnter messages sent to
	/// triggers.
	/// </summary>
	public Collider Runner { get { return player.GetComponent<BoxCollider>(); } }
	/// <summary>
	/// Only direct children of UI named "displaygetitem(Clone)" count, one per pickup notice; T7
	/// expects 42.
	/// </summary>
	public List<GameObject> Notices() { return Enumerable.Range(0, ui.transform.childCount).Select(i => ui.transform.GetChild(i).gameObject).Where(g => g.name == "displaygetitem(Clone)").ToList(); }

	/// <summary>Item_Generator/Area0 around a place on the runner's line, 50 units wide and high.</summary>
	public static void Area(float x, string[] items, params int[] chances)
	{
		// Always the same path, so a test calls Area once; items and chances are appended to
		// whatever lists the component already holds.
		CItemGenArea area = Scene.Make<CItemGenArea>("Item_Generator/Area0");
		area.transform.position = new Vector3(x, 0, 6);
		// A 50 by 50 box centred on x covers 75 to 125 when x is 100. The runner at 100 is inside
		// it; T2 moves the runner to 200, outside it.
		area.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(50, 50);
		area.items.AddRange(items);
		area.chanceoffset.AddRange(chances);
	}

	public void Dispose() { online.Dispose(); }
}

public class StageSceneTests : IDisposable
{
	/// <summary>
	/// Runs after each test, after the StageScene's own Dispose has released the network.
	/// </summary>
	public void Dispose() { Host.Clear(); }
	/// <summary>
	/// Wall-clock milliseconds (10,000 ticks each), used to time gaps between frames.
	/// </summary>
	static long Now { get { return DateTime.Now.Ticks / 10000; } }

	[Fact]
	public void T1_StageSetsUpCameraHudUiNumberFriendSignAndBoosts()
	{
		using StageScene s = new StageScene(new[] { "saf : f1 : 40|3" }, net =>
		{
			// All three boosts are set before the load; the test expects the stage to clear them,
			// set scaleswitch to 2 and fill the quick slot with item 5.
			net.pusseboost.luckybox = net.pusseboost.startslot = net.pusseboost.fastbelt = true;
			net.startslotitem = 5;
		});
		Host.RunFrames(2);
		Assert.Empty(Host.Errors);
		Assert.Equal(s.player.transform.position.x - 6, s.cam.transform.position.x, 3);
		Assert.Equal(18f, s.cam.transform.position.y);
		Assert.Equal("0", s.UI("Hud/diecount").GetComponent<TextMesh>().text);
		Assert.Equal(new Vector3(100, 0, 6), CReloadScripts.Instance.savepos);
		Assert.Null(GameObject.Find("ui(clone)"));
		Assert.True(s.ui.GetComponent<CUIAnimation>().isstart);
		Assert.True(CUVAni.Instance.isdone);
		// The stage number "1" shows as one digit: the first renderer gets offset 0.1 and the
		// second renderer is hidden.
		Assert.Equal(0.1f, s.UI("Hud/stage_name/2/0").GetComponent<MeshRenderer>().material.mainTextureOffset.x, 4);
		Assert.False(s.Shown("Hud/stage_name/2/1"));
		GameObject sign = GameObject.Find("Friends_Sign_Display(Clone)");
		// The pushed friend distance of 40 places the sign at x 60, and its text reads "40 m".
		Assert.Equal(60f, sign.transform.position.x);
		Assert.Equal("40 m", sign.transform.FindChild("distance").GetComponent<TextMesh>().text);
		Assert.False(s.online.net.pusseboost.luckybox || s.online.net.pusseboost.startslot || s.online.net.pusseboost.fastbelt);
		Assert.Equal(2, s.main.scaleswitch);
		Assert.True(s.Shown("quick/Icon/Coke") && s.Shown("quick/fill"));
		Assert.Equal(5, s.main.getquickitem().index);
	}

	[Fact]
	public void T2_BeltTakesScriptedItemsThenWeightedPicksNoFasterThan1800ms()
	{
		using StageScene s = new StageScene(build: () => StageScene.Area(100, new[] { "3" }, 0, 0, 500));
		List<CItemControll> belt = s.main.conveyorbelt;
		List<(long at, CItemControll item)> added = new List<(long, CItemControll)>();
		// Always returns false so RunUntil keeps going. It records each new last belt item once,
		// matched by body, with the time it was seen.
		Func<bool> track = () =>
		{
			if (belt.Count > 0 && !added.Exists(a => a.item.body == belt[belt.Count - 1].body)) added.Add((Now, belt[belt.Count - 1]));
			return false;
		};
		// Stops when the first item's body has been destroyed (a destroyed Unity object compares
		// as false) or after 8000 ms.
		Assert.True(Host.RunUntil(() => track() || added.Count > 0 && !added[0].item.body, 8000));
		Assert.True(added.Count >= 2);
		Assert.Equal(3, added[0].item.index);
		Assert.All(added.Skip(1), a => Assert.Equal(2, a.item.index));
		// Consecutive items must be at least 1700 ms apart.
		for (int i = 1; i < added.Count; i++) Assert.True(added[i].at - added[i - 1].at >= 1700);
		Host.Frame();
		// After one more frame the front item's icon is drawn at 1.25 scale and its Disable cover
		// is hidden.
		Assert.Equal(1.25f, belt[0].body.transform.FindChild("Icon").localScale.x, 4);
		Assert.False(belt[0].body.transform.FindChild("Disable").gameObject.activeSelf);

		// At x 200 the runner is outside the 75 to 125 area, so no new item may appear in the next
		// 2500 ms.
		s.player.transform.position = new Vector3(200, 0, 6);
		int count = added.Count;
		long end = Now + 2500;
		Host.RunUntil(() => track() || Now > end);
		Assert.Equal(count, added.Count);
		// Every clone left under UI must still be a belt item, so no dropped or removed item
		// lingers there.
		Assert.All(Enumerable.Range(0, s.ui.transform.childCount).Select(i => s.ui.transform.GetChild(i).gameObject).Where(g => g.name.EndsWith("(Clone)")),
			g => Assert.Contains(belt, b => b.body == g));
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Waits for a belt item, then points at a world spot and presses and releases Fire1 with a
	/// frame after each step.
	/// </summary>
	static void Pick(StageScene s, Vector3 at)
	{
		Assert.True(Host.RunUntil(() => s.main.conveyorbelt.Count > 0));
		Scene.Point(s.cam, at);
		Input.Press("Fire1");
		Host.Frame();
		Input.Release("Fire1");
		Host.Frame();
	}

	[Fact]
	public void T3_PressPicksTheFrontItemReleaseDropsItSlotStoresAndLockAfterUsecon()
	{
		using StageScene s = new StageScene(build: () => StageScene.Area(100, Enumerable.Repeat("0", 30).ToArray()));
		// A point clear of the belt, where a press grabs an item and a release drops it.
		Vector3 free = new Vector3(97, 16, 6);
		Assert.True(Host.RunUntil(() => s.main.conveyorbelt.Count > 0));
		Scene.Point(s.cam, free);
		Input.Press("Fire1");
		Host.Frame();
		GameObject held = GameObject.Find("body(Clone)");
		Assert.True(GameObject.Find("DisplaySpot").activeSelf);
		Assert.Equal(97f, held.transform.position.x, 1);
		Scene.Point(s.cam, free + Vector3.right * 2);
		Host.Frame();
		// Moving the pointer 2 units right moves the held item from x 97 to 99.
		Assert.Equal(99f, held.transform.position.x, 1);
		Input.Release("Fire1");
		Host.Frame();
		// On release the item is handed to physics: gravity is on, it is no longer kinematic and
		// DisplaySpot is no longer found.
		Assert.True(held.rigidbody.useGravity);
		Assert.False(held.rigidbody.isKinematic);
		Assert.False(GameObject.Find("DisplaySpot"));

		Assert.True(Host.RunUntil(() => s.main.conveyorbelt.Count > 0));
		GameObject front = s.main.conveyorbelt[0].body;
		// A tap on slotarea moves the front belt item into the quick slot; a second tap empties
		// the slot again.
		Scene.Tap(s.uicam, s.UI("slotarea"));
		Assert.Equal(front, s.main.getquickitem().body);
		Assert.DoesNotContain(s.main.conveyorbelt, b => b.body == front);
		Assert.True(s.Shown("quick/Icon/SteelBox") && s.Shown("quick/fill"));
		Scene.Tap(s.uicam, s.UI("slotarea"));
		Assert.Null(s.main.getquickitem());
		Assert.True(s.Shown("quick/empty"));
		Assert.False(s.Shown("quick/Icon/SteelBox"));

		// Nine picks leave the light off; the tenth turns it on and starts a lock.
		for (int i = 0; i < 9; i++) Pick(s, free);
		Assert.False(s.Shown("Hud/nonefever/emlight"));
		Pick(s, free);
		long locked = Now;
		Assert.True(s.Shown("Hud/nonefever/emlight"));
		Assert.True(Host.RunUntil(() => s.main.conveyorbelt.Count > 0));
		// The guide count taken before a pick during the lock must not change, showing the pick
		// was refused.
		int picked = GameObject.FindObjectsOfType(typeof(CDisplayguide)).Length;
		Pick(s, free);
		Assert.Equal(picked, GameObject.FindObjectsOfType(typeof(CDisplayguide)).Length);
		Assert.True(Host.RunUntil(() => !s.Shown("Hud/nonefever/emlight")));
		// The light must go off between 1500 and 3500 ms after the lock began.
		Assert.InRange(Now - locked, 1500, 3500);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void T4_PauseButtonTogglesReplayOpensTheResultAndFocusLossPauses()
	{
		using StageScene s = new StageScene();
		// Each pause tap flips CUVAni.isdone, and losing focus pauses in the same way; one tap
		// resumes after that.
		Scene.Tap(s.uicam, s.UI("pausebutton"));
		Assert.False(CUVAni.Instance.isdone);
		Scene.Tap(s.uicam, s.UI("pausebutton"));
		Assert.True(CUVAni.Instance.isdone);
		Host.Broadcast("OnApplicationFocus", false);
		Assert.False(CUVAni.Instance.isdone);
		Scene.Tap(s.uicam, s.UI("pausebutton"));
		Assert.True(CUVAni.Instance.isdone);

		// Replay sets the runner's reset flag and then opens the result.
		Scene.Tap(s.uicam, s.UI("replaybutton"));
		Assert.True(s.runner.reset);
		Assert.True(Host.RunUntil(() => s.Shown("result")));
		Assert.False(s.Shown("result/items/boost_items2/Black"));
		Assert.True(s.Shown("result/items/boost_items2/buttons"));
		Assert.Empty(Host.Errors);
	}

	static Transform SaveDisplay(float x)
	{
		// Builds a save display at x with two neon sprites of 3 frames each, both inactive, a
		// turn-on trigger and a retry point at z 0.
		CSaveDisplay display = Scene.Make<CSaveDisplay>("SaveDisplay");
		display.transform.position = new Vector3(x, 0, 6);
		foreach (string neon in new[] { "Neon_TurnOff", "Neon_TurnOn" })
		{
			Scene.Make<MeshRenderer>("SaveDisplay/" + neon);
			Scene.Make<Sprite>("SaveDisplay/" + neon).maxFrame = 3;
			Scene.Make("SaveDisplay/" + neon).SetActive(false);
		}
		Scene.Make("SaveDisplay/TurnOn_Trigger");
		Scene.Make("SaveDisplay/RetryPosition").transform.position = new Vector3(x, 0, 0);
		return display.transform;
	}

	[Fact]
	public void T5_SavePointsLightRecordAskAndTheNextLoadStartsThere()
	{
		using StageScene s = new StageScene(build: () =>
		{
			SaveDisplay(80);
			Scene.Box("SavePoint", new Vector3(70, 0, 6), Vector3.one).AddComponent<CSavePointTrigger>();
			Scene.Make("SavePoint/On");
			Scene.Make("SavePoint/Off").SetActive(false);
		});
		Transform display = GameObject.Find("SaveDisplay").transform;
		Host.Send(display.gameObject, "OnTriggerEnter", s.Runner);
		Transform on = display.FindChild("Neon_TurnOn");
		Assert.True(on.gameObject.activeSelf && on.GetComponent<Sprite>().isActive);
		Assert.True(Host.RunUntil(() => !on.gameObject.activeSelf));
		Assert.True(display.FindChild("Neon_TurnOff").GetComponent<Sprite>().isActive);
		// Passing the display at 80 saves (80, 0, 6), the runner's line, and shows a save marker
		// under UI.
		Assert.Equal(new Vector3(80, 0, 6), CReloadScripts.Instance.savepos);
		Assert.True(s.ui.transform.FindChild("savenavy(Clone)").gameObject.activeSelf);

		// The save point shows its save prompt and pauses the game; tapping its button hides the
		// prompt, resumes and saves (70, 0, 6).
		Host.Send(GameObject.Find("SavePoint"), "OnTriggerEnter", s.Runner);
		Assert.True(s.Shown("save"));
		Assert.False(CUVAni.Instance.isdone);
		Scene.Tap(s.uicam, s.UI("save/savebutton"));
		Assert.False(s.Shown("save"));
		Assert.True(CUVAni.Instance.isdone);
		Assert.Equal(new Vector3(70, 0, 6), CReloadScripts.Instance.savepos);

		// Loading the stage again starts the runner at the saved x 70, with the camera at 64, six
		// units behind as in T1.
		Application.LoadLevel("Stage1");
		Host.RunFrames(2);
		Assert.Equal(70f, s.player.transform.position.x, 1);
		Assert.Equal(64f, s.cam.transform.position.x, 1);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void T6_NavyMarkerAndTotalDistanceFollowTheRunner()
	{
		using StageScene s = new StageScene(build: () => Scene.Make<TextMesh>("UI/Hud/total").gameObject.AddComponent<CTotalDistance>());
		// Total distance counts from 1000.
		s.main.startdistance = 1000;
		s.player.transform.position = new Vector3(50.5f, 0, 6);
		Host.RunFrames(3);
		float x = s.player.transform.position.x;
		// The marker's x is -7 + 14 × (100 − x) / 100; for x 50.5 that is -7 + 6.93 = -0.07.
		Assert.Equal(-7 + 14 * (100 - x) / 100, s.UI("omega").transform.localPosition.x, 1);
		Assert.Equal("1049 m", s.UI("Hud/total").GetComponent<TextMesh>().text);
		Assert.Empty(Host.Errors);
	}

	static GameObject CoinBox(string name, int fixedincome, params int[] chance)
	{
		// Every box stands at (90, 0, 6) on the runner's line with a sound source, a ring effect
		// and an animated mesh.
		CCoinBox box = Scene.Box(name, new Vector3(90, 0, 6), Vector3.one).AddComponent<CCoinBox>();
		box.fixedincome = fixedincome;
		box.chance.AddRange(chance);
		box.gameObject.AddComponent<AudioSource>();
		Scene.Make(name + "/FXExplosion_ring_sub").SetActive(false);
		Scene.Make<Animation>(name + "/Mesh/Toolbox");
		Scene.Make<NcCurveAnimation>(name + "/Mesh/Toolbox");
		return box.gameObject;
	}

	[Fact]
	public void T7_CoinBoxPaysFixedOrWeightedGoldWithANoticeAndCoinsFlyToTheCounter()
	{
		using StageScene s = new StageScene(build: () =>
		{
			CoinBox("Fixed", 3);
			// Weights 0, 5, 5: the zero entry is never chosen, and entries 1 and 2 split the rolls
			// evenly.
			CoinBox("Weighted", 0, 0, 5, 5);
			CoinBox("Second", 0, 0, 1);
			Scene.Make<CCoinController>("Coin").transform.position = new Vector3(10, 1000, 0);
		});
		GameObject fixedbox = GameObject.Find("Fixed");
		Host.Send(fixedbox, "OnTriggerEnter", s.Runner);
		Assert.Equal(3, CReloadScripts.Instance.addgolds);
		Assert.Equal("x 3", s.Notices().Single().transform.FindChild("items/gold/text").GetComponent<TextMesh>().text);
		Assert.True(Host.RunUntil(() => !fixedbox.activeSelf));
		// A first weight of 0 is never picked: the one roll goes to the second entry.
		Host.Send(GameObject.Find("Second"), "OnTriggerEnter", s.Runner);
		// Second's weights 0 and 1 always pick entry 1, which adds 4 gold to the 3 already
		// counted; Weighted's entries 1 and 2 pay 4 or 8.
		Assert.Equal(3 + 4, CReloadScripts.Instance.addgolds);

		// Forty clones of Weighted, given a frame before they are hit.
		List<GameObject> boxes = Enumerable.Range(0, 40).Select(i => (GameObject)UnityEngine.Object.Instantiate(GameObject.Find("Weighted"))).ToList();
		Host.Frame();
		HashSet<int> pays = new HashSet<int>();
		foreach (GameObject box in boxes)
		{
			int before = CReloadScripts.Instance.addgolds;
			Host.Send(box, "OnTriggerEnter", s.Runner);
			pays.Add(CReloadScripts.Instance.addgolds - before);
		}
		// Each payout must be 4 or 8, and both must appear; with 40 even rolls the chance of
		// seeing only one is 2 in 2^40.
		Assert.Subset(new HashSet<int> { 4, 8 }, pays);
		Assert.Contains(4, pays);
		Assert.Contains(8, pays);
		// One notice from Fixed, one from Second and forty from the clones.
		Assert.Equal(42, s.Notices().Count);
		// The coin near the UI must be gone in the end.
		Assert.True(Host.RunUntil(() => !GameObject.Find("Coin")));
		Assert.Empty(Host.Errors);
	}

	static Transform RecycleBox(string name, string item, int index)
	{
		Scene.Make(name + "/invocation_effect");
		Scene.Make(name + "/Recyclebox2/Dummy_Body");
		CRecycleBoxAtrribute attribute = Scene.Make<CRecycleBoxAtrribute>(name + "/Recyclebox2/recycleboxitem/" + item);
		// Each recycle box holds one item, with chance 10 and the given index.
		attribute.chance = 10;
		attribute.index = index;
		GameObject box = Scene.Box(name + "/Recyclebox2", new Vector3(80, 0, 6), Vector3.one);
		box.AddComponent<AudioSource>();
		box.AddComponent<Animation>();
		return box.AddComponent<CRecycleBox>().transform;
	}

	[Fact]
	public void T8_RecycleBoxShowsItsItemAddsItToInventoryOrGoldAndHidesAfter5s()
	{
		using StageScene s = new StageScene(build: () => { RecycleBox("Recycle", "Coke", 5); RecycleBox("GoldBox", "Gold", 103); });
		Transform coke = GameObject.Find("Recycle/Recyclebox2").transform;
		long opened = Now;
		Host.Send(coke.gameObject, "OnTriggerEnter", s.Runner);
		Host.Send(GameObject.Find("GoldBox/Recyclebox2"), "OnTriggerEnter", s.Runner);
		Host.Frame();
		// After one frame both boxes have paid out: the inventory list reads 5 and 28, and one
		// gold is added.
		Assert.Equal(new[] { 5, 28 }, CReloadScripts.Instance.invp);
		Assert.Equal(1, CReloadScripts.Instance.addgolds);
		Assert.True(coke.FindChild("recycleboxitem/Coke").gameObject.activeSelf);
		Assert.Contains(s.Notices(), n => n.transform.FindChild("items/Coke").gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => !coke.parent.gameObject.activeSelf, 8000));
		// The Coke box hides no sooner than 4900 ms after it was opened.
		Assert.True(Now - opened >= 4900);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void T9_BoxesOfAnAchievedStageAreHiddenUntilMoreThanHalf()
	{
		using StageScene s = new StageScene(new[] { "uad : 1|1010" }, build: () =>
		{
			// Six coin boxes; after the pushed achievement data, four of them must end up hidden
			// and stay hidden for another 300 ms.
			for (int i = 0; i < 6; i++) CoinBox("Box" + i, 1);
		});
		List<GameObject> boxes = CReloadScripts.Instance.boxs;
		Assert.True(Host.RunUntil(() => boxes.Count(b => !b.activeSelf) == 4));
		Host.RunFor(300);
		Assert.Equal(6, boxes.Count);
		Assert.Equal(4, boxes.Count(b => !b.activeSelf));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void T10_AchievementTriggerCountsAndReportsWithTheNoDeathBonus()
	{
		using StageScene s = new StageScene(build: () =>
		{
			Scene.Make<CAchievementTrigger>("Achievement").achievementnumber = "10000010";
			Scene.Make("Achievement/trigger");
		});
		Host.Send(GameObject.Find("Achievement"), "OnTriggerEnter", s.Runner);
		// One trigger raises the count to 2, and both 10000010 and 10000019 are reported once.
		Assert.Equal(2, CReloadScripts.Instance.archi);
		Assert.True(Host.RunUntil(() => s.online.Sent("req : achi : 1 : 10000019") == 1));
		Assert.Equal(1, s.online.Sent("req : achi : 1 : 10000010"));
		Assert.False(GameObject.Find("Achievement/trigger"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void T11_MessageBoxTriggerShowsItsLinesAndGoesAfterDelaytime()
	{
		using StageScene s = new StageScene(build: () =>
		{
			CMessageBoxTrigger box = Scene.Make<CMessageBoxTrigger>("MessageBox");
			// "/return" in the message becomes a line break, so the text reads "Pick\nDrop".
			box.message = "Pick/returnDrop";
			box.delaytime = 0.5f;
			Scene.Make<TextMesh>("MessageBox/message").gameObject.SetActive(false);
		});
		GameObject box = GameObject.Find("MessageBox");
		long entered = Now;
		Host.Send(box, "OnTriggerEnter", s.Runner);
		Assert.Equal("Pick\nDrop", box.transform.FindChild("message").GetComponent<TextMesh>().text);
		Assert.True(box.transform.FindChild("message").gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => !box));
		// The box is destroyed no sooner than 480 ms after entry, against a delaytime of 0.5 s.
		Assert.True(Now - entered >= 480);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void T12_MusicPlaysAndTheSoundSettingMutesAllButUicamAndMusic()
	{
		using StageScene s = new StageScene();
		AudioSource[] music = CReloadScripts.Instance.GetComponents<AudioSource>();
		Assert.Equal(2, music.Length);
		// Two music sources, of which exactly one is playing.
		Assert.True(music[0].isPlaying != music[1].isPlaying);
		s.online.net.sound = false;
		Host.Frame();
		// With sound off, every camera and runner source is muted, while the music and the UI
		// camera's source stay on.
		Assert.All(s.cam.GetComponents<AudioSource>().Concat(s.player.GetComponents<AudioSource>()), a => Assert.True(a.mute));
		Assert.All(music.Append(s.uicam.GetComponent<AudioSource>()), a => Assert.False(a.mute));
		s.online.net.sound = true;
		Host.Frame();
		Assert.All(s.cam.GetComponents<AudioSource>(), a => Assert.False(a.mute));
		// mute sets the music volume to 0 and on sets it back to 1, leaving CNetWork's volume at
		// 1.
		CReloadScripts.Instance.mute();
		Assert.All(music, a => Assert.Equal(0f, a.volume));
		CReloadScripts.Instance.on();
		Assert.All(music, a => Assert.Equal(1f, a.volume));
		Assert.Equal(1f, s.online.net.volume);
		Assert.Empty(Host.Errors);
	}
}
