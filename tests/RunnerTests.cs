/*
 * Tests for the runner controller: each fact builds a stage with Stage, steps the engine with
 * Host.Frame, RunFor, RunFrames or RunUntil, pokes the runner through Host.Send or its public
 * fields, and checks positions, flags and UI objects. Timing checks use the wall clock (Now) with
 * wide bounds, because frames are driven by real time. Stage must run before runner, ui, At or
 * Child are used, and a Host.Frame normally follows so the components' Start has run before a test
 * acts. Every fact ends by requiring Host.Errors to be empty, so any error logged during the run
 * fails it.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The runner (CCharacterController on "Player") in a stage built the way its Start and
/// the main camera's CMainOpenScene look it up.</summary>
public class RunnerTests : IDisposable
{
	/// <summary>
	/// Set only by Stage, so At and Child need Stage to have run first.
	/// </summary>
	CCharacterController runner;
	/// <summary>
	/// The "UI" root from Stage; tests find the "result" and "fevermode" panels under it.
	/// </summary>
	GameObject ui;

	/// <summary>
	/// xUnit makes a new instance for each fact, so every test starts from an empty scene and a
	/// fresh temporary data folder.
	/// </summary>
	public RunnerTests() { Scene.Reset(); }
	public void Dispose() { Host.Clear(); }

	/// <summary>
	/// Milliseconds of wall-clock time: DateTime ticks are 100 ns, so 20000 ticks give 2 ms.
	/// </summary>
	static long Now { get { return DateTime.Now.Ticks / 10000; } }
	Vector3 At { get { return runner.transform.position; } }
	/// <summary>
	/// Path is relative to the runner, as in "Balloon" or "Unit_RobotA01_FallOff/part1".
	/// </summary>
	GameObject Child(string path) { return runner.transform.FindChild(path).gameObject; }

	/// <summary>
	/// Each clip lasts 0.2 s; names ending in "Run" and "Fly" loop, others keep the default wrap,
	/// so "Player_Run" loops and "PogoStick" does not.
	/// </summary>
	static Animation Clips(GameObject go, params string[] names)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach (string name in names)
			anim.AddClip(new AnimationClip { name = name, length = 0.2f, wrapMode = name.EndsWith("Run") || name == "Fly" ? WrapMode.Loop : WrapMode.Default }, name);
		return anim;
	}

	/// <summary>
	/// Each source gets its own 0.3-second clip; the player gets six and the main camera two.
	/// </summary>
	static void Sounds(GameObject go, int count)
	{
		for (int i = 0; i < count; i++) go.AddComponent<AudioSource>().clip = new AudioClip { length = 0.3f };
	}

	/// <summary>The stage scene: network state carried from the stage select, UI, cameras, the end
	/// point and the runner with the children, clips and sounds it looks up.</summary>
	void Stage()
	{
		// One stage info, placed under the stage-select UI, which is then hidden.
		CNetWork net = Scene.Make<CNetWork>("NetWork");
		net.info = new CStageInfo[] { Scene.Make<CStageInfo>("UI_StageSelect/stage1") };
		Scene.Make("UI_StageSelect").SetActive(false);
		// Both result panels get boost item slots 1 to 5, each with "Black" and "buttons"
		// children, then start hidden; tests treat "result" turning active as the end of a run.
		foreach (string result in new[] { "result", "hresult" })
		{
			for (int i = 1; i < 6; i++)
			{
				Scene.Make("UI/" + result + "/items/boost_items" + i + "/Black");
				Scene.Make("UI/" + result + "/items/boost_items" + i + "/buttons");
			}
			Scene.Make<CBoostItemManage>("UI/" + result + "/items");
			Scene.Make("UI/" + result).SetActive(false);
		}
		foreach (string navy in new[] { "other", "savenavy" })
		{
			Scene.Make<CDisplayNavy>("UI/" + navy);
			Scene.Make("UI/" + navy + "/active");
			Scene.Make("UI/" + navy + "/deactive");
			Scene.Make("UI/" + navy).SetActive(false);
		}
		Scene.Make<CDisplayNavy>("UI/omega");
		Scene.Make<TextMesh>("UI/Hud/diecount");
		Scene.Make("UI/Hud/nonefever/emlight");
		Scene.Make<CLockControll>("UI/Hud/nonefever/locked");
		for (int i = 0; i < 14; i++) Scene.Make("UI/Icons/" + i);
		// The fever time bar's mesh is given four vertices and four UVs, one quad.
		Mesh bar = Scene.Make<MeshFilter>("UI/fevermode/bottom/timebar").mesh;
		bar.vertices = new Vector3[4];
		bar.uv = new Vector2[4];
		// Fever mode starts hidden; the fever test checks it turning on and off again.
		foreach (string off in new[] { "fevermode", "Tutorial_Text", "Title_Text" }) Scene.Make("UI/" + off).SetActive(false);
		Scene.Make("UI/quick");
		Scene.Make("UI/gold");
		ui = Scene.Make("UI");
		// The UI camera sits far below the stage at y -1000.
		Scene.Camera("Uicam", new Vector3(0, -1000, 0));
		// The stage camera looks back toward -z from in front of the stage (z 62.5, as CMainOpenScene
		// places it after a fall).
		Camera main = Scene.Camera("Main Camera", new Vector3(0, 18, 62.5f), "MainCamera");
		main.transform.Rotate(0, 180, 0);
		Scene.Make<MeshRenderer>("Main Camera/Fade");
		Sounds(main.gameObject, 2);
		// Added after its Fade child and two sources are in place.
		main.gameObject.AddComponent<CMainOpenScene>();
		foreach (string name in new[] { "DisplaySpot", "Item_Generator", "Frame", "ItemCamera" }) Scene.Make(name);
		// The runner starts at x 0 and moves toward -x (R1 measures x - At.x), so this end point
		// lies far ahead on the runner's z of 6.
		Scene.Make<CGameEndPoint>("End/stage1").transform.position = new Vector3(-500, 0, 6);

		GameObject player = Scene.Make("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0, 0, 6);
		Clips(player, "Idle", "Player_Run", "Fly", "PogoStick");
		player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>();
		Sounds(player, 6);
		foreach (string child in new[] { "Balloon", "Prop_Booster", "JetPack", "Shadow", "FlyPointac", "ShadowPoint", "Unit_RobotA01", "Fx_CG_TraceDust" })
			Scene.Make("Player/" + child);
		// These start hidden and are shown by crashes, falls, item pickups and the pogo; the names
		// stay as they are looked up.
		foreach (string off in new[] { "Balloon/FX_CG_Balloon_Explosion", "Unit_RobotA01_Crashed", "Unit_RobotA01_FallOff", "Uint_RobotA01_BurnDie", "Fx_CG_Itemtake", "pogo" })
			Scene.Make("Player/" + off).SetActive(false);
		Clips(Scene.Make("Player/Unit_RobotA01_Crashed"), "Crash");
		// Three debris parts, part0 to part2, each with a Rigidbody; the fall test checks part1 is
		// thrown upward.
		for (int i = 0; i < 3; i++) Scene.Make<Rigidbody>("Player/Unit_RobotA01_FallOff/part" + i);
		// Added last, after every child, clip and sound it looks up exists.
		runner = player.AddComponent<CCharacterController>();
	}

	/// <summary>
	/// A chaser with "Fly" and "Attack" clips; R1 checks its basespeed and R5 its mirrored
	/// position.
	/// </summary>
	static GameObject Chaster()
	{
		GameObject chaster = Scene.Make("Chaster");
		Clips(chaster, "Fly", "Attack");
		chaster.AddComponent<Rigidbody>();
		chaster.AddComponent<CChaserScripts>();
		return chaster;
	}

	/// <summary>
	/// The tag picks how the runner reacts: "Enemy" is a crash, "FallOff" a fall. The collider is
	/// returned so it can be sent to the OnTrigger handlers.
	/// </summary>
	static Collider Zone(string path, Vector3 place, string tag = "Untagged")
	{
		GameObject go = Scene.Box(path, place, Vector3.one);
		go.tag = tag;
		return go.GetComponent<BoxCollider>();
	}

	[Fact]
	public void R1_RunsByTheFormulaAndGadgetsAndItemsChangeTheSpeed()
	{
		CLevelScripts.Instance.level = 1;
		Stage();
		GameObject chaster = Chaster();
		// Enemies as the speed trigger finds them, one running (isactive) and one not; their own
		// running is the enemies' job.
		GameObject[] enemies = { Scene.Make("Enemy1"), Scene.Make("Enemy2") };
		foreach (GameObject e in enemies) e.AddComponent<CEnemyA2Controller>().enabled = false;
		enemies[0].GetComponent<CEnemyA2Controller>().isactive = true;
		// The first frame lets Start run; the clock starts before a second frame, and x is read
		// after it.
		Host.Frame();
		long start = Now;
		Host.Frame();
		float x = At.x;
		Host.RunFor(600);
		// Distance per millisecond is speed times 0.105; with speed 0.1 over 600 ms that is 6.3,
		// so the run may cover 3.15 to about 6.43, allowing for slow frames.
		float expected = runner.speed * (Now - start) * (0.075f + 0.03f);
		Assert.InRange(x - At.x, expected * 0.5f, expected * 1.02f);

		runner.isstop = true;
		Host.Frame();
		x = At.x;
		Host.RunFor(200);
		Assert.Equal(x, At.x);
		runner.isstop = false;

		// While isdownspeed holds, playerspeed falls more than 0.004 below speed within five
		// frames; once cleared it must climb back to exactly speed.
		runner.isdownspeed = true;
		Host.RunFrames(5);
		Assert.True(runner.playerspeed < runner.speed - 0.004f);
		runner.isdownspeed = false;
		Assert.True(Host.RunUntil(() => runner.playerspeed == runner.speed));
		// A floor with COnMove touched by the runner ends the fall and zeroes the velocity.
		runner.isfalloff = true;
		runner.rigidbody.velocity = Vector3.down;
		GameObject floor = Scene.Make("Floor");
		floor.AddComponent<COnMove>();
		Host.Send(floor, "OnCollisionEnter", new Collision(runner.gameObject));
		Assert.False(runner.isfalloff);
		Assert.Equal(Vector3.zero, runner.rigidbody.velocity);

		// The boost pad destroys itself on contact, doubles playerspeed for 1.9 to 4 s, then
		// restores it.
		GameObject boost = Scene.Make("Boost");
		boost.AddComponent<AudioSource>();
		boost.AddComponent<CBoosting>();
		Host.Frame();
		start = Now;
		Host.Send(boost, "OnCollisionEnter", new Collision(runner.gameObject));
		Host.Frame();
		Assert.False(boost);
		Assert.Equal(runner.speed * 2, runner.playerspeed);
		Assert.True(Host.RunUntil(() => !runner.isboosting));
		Assert.InRange(Now - start, 1900, 4000);
		Assert.Equal(runner.speed, runner.playerspeed);

		// The zone sits on the runner; on entry it sets the time scale, the runner's speeds, the
		// speed of enemies whose isactive is set (only Enemy1), the chaser's basespeed, and then
		// deactivates itself.
		GameObject zone = Zone("SpeedZone", At).gameObject;
		CSpeedControllTrigger trigger = zone.AddComponent<CSpeedControllTrigger>();
		trigger.speed = 0.02f;
		trigger.enemyspeed = 0.03f;
		trigger.chaserspeed = 0.04f;
		trigger.timescale = 0.5f;
		Host.Frame();
		Host.Send(zone, "OnTriggerEnter", runner.GetComponent<BoxCollider>());
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(0.02f, runner.speed);
		Assert.Equal(0.02f, runner.playerspeed);
		Assert.Equal(0.03f, enemies[0].GetComponent<CEnemyA2Controller>().speed);
		Assert.NotEqual(0.03f, enemies[1].GetComponent<CEnemyA2Controller>().speed);
		Assert.Equal(0.04f, chaster.GetComponent<CChaserScripts>().basespeed);
		Assert.False(zone.activeSelf);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// An "Enemy" zone sets reset, swaps the robot for its crash model, and the result opens only
	/// once the crash clip has stopped; CUVAni.isdone stays false throughout.
	/// </summary>
	[Fact]
	public void R2_EnemyCrashPausesAndOpensTheResultWhenTheCrashEnds()
	{
		Stage();
		Host.Frame();
		GameObject crashed = Child("Unit_RobotA01_Crashed");
		GameObject result = ui.transform.FindChild("result").gameObject;
		// The crash model's clip plays when the model is shown (the engine's playAutomatically).
		crashed.animation.Play("Crash");
		Host.Send(runner.gameObject, "OnTriggerEnter", Zone("Saw", At, "Enemy"));
		Assert.True(runner.reset);
		Assert.True(crashed.activeSelf);
		Assert.False(Child("Unit_RobotA01").activeSelf);
		Host.Frame();
		Assert.False(CUVAni.Instance.isdone);
		Assert.False(result.activeSelf);
		Assert.True(Host.RunUntil(() => result.activeSelf));
		Assert.False(crashed.animation.isPlaying);
		Assert.False(CUVAni.Instance.isdone);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// A "FallOff" zone shows the debris, throws part1 upward, and opens the result between 1.9 and
	/// 5 s later.
	/// </summary>
	[Fact]
	public void R2_FallOffShowsTheDebrisAndOpensTheResultAfterTwoSeconds()
	{
		Stage();
		Host.Frame();
		GameObject result = ui.transform.FindChild("result").gameObject;
		long start = Now;
		Host.Send(runner.gameObject, "OnTriggerEnter", Zone("Pit", At, "FallOff"));
		Assert.True(runner.reset);
		Assert.True(Child("Unit_RobotA01_FallOff").activeSelf);
		Assert.True(Child("Unit_RobotA01_FallOff/part1").GetComponent<Rigidbody>().velocity.y > 0);
		Assert.True(Host.RunUntil(() => result.activeSelf));
		Assert.InRange(Now - start, 1900, 5000);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// The runner moves toward -x, so shifting it 20 toward +x leaves it behind the camera's view,
	/// and the next frame counts that as a fall.
	/// </summary>
	[Fact]
	public void R2_DroppingBehindOffTheScreenIsAFall()
	{
		Stage();
		Host.RunFrames(2);
		runner.transform.position += Vector3.right * 20;
		Host.Frame();
		Assert.True(runner.reset);
		Assert.True(Child("Unit_RobotA01_FallOff").activeSelf);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Contacts in order give counts 1, 2, 1 after the exit, then 2: no kill. The fourth enter
	/// makes three at once, which sets reset.
	/// </summary>
	[Fact]
	public void R2_ThreeSawTeethAtOnceKill()
	{
		Stage();
		Host.Frame();
		GameObject saw = Scene.Make("SawTooth");
		for (int i = 0; i < 3; i++)
		{
			Host.Send(runner.gameObject, "OnCollisionEnter", new Collision(saw));
			if (i == 1) Host.Send(runner.gameObject, "OnCollisionExit", new Collision(saw));
		}
		Assert.False(runner.reset);
		Host.Send(runner.gameObject, "OnCollisionEnter", new Collision(saw));
		Assert.True(runner.reset);
		Assert.True(Host.RunUntil(() => ui.transform.FindChild("result").gameObject.activeSelf));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void R2_NextLoadStartsTheRunnerAtTheRecordedSavePoint()
	{
		// Stage builds level 2, "stage1"; CReloadScripts survives loads, so the save it records
		// carries into the next load.
		Host.RegisterLevel(2, "stage1", Stage);
		UnityEngine.Object.DontDestroyOnLoad(CReloadScripts.Instance);
		Application.LoadLevel("stage1");
		Host.RunFrames(2);
		GameObject save = Scene.Make("SavePoint");
		save.transform.position = new Vector3(-20, 0, 6);
		Scene.Make("SavePoint/RetryPosition").transform.localPosition = new Vector3(0, 3, 0);
		Scene.Make("SavePoint/TurnOn_Trigger");
		foreach (string neon in new[] { "SavePoint/Neon_TurnOn", "SavePoint/Neon_TurnOff" })
		{
			Scene.Make<MeshRenderer>(neon);
			// Each neon object gets a MeshRenderer and a Sprite and is hidden.
			Scene.Make<Sprite>(neon).gameObject.SetActive(false);
		}
		save.AddComponent<CSaveDisplay>();
		Host.Frame();
		Host.Send(save, "OnTriggerEnter", runner.GetComponent<BoxCollider>());
		Assert.True(CReloadScripts.Instance.isOnSave);
		CCharacterController before = runner;
		Application.LoadLevel("stage1");
		Host.RunFrames(2);
		// The load destroyed the old runner; Stage made a new one.
		Assert.False(before);
		// The runner restarts at the save point's x -20 and its retry point's y 3, and the camera
		// is placed at x about -26.
		Assert.InRange(At.x, -20.1f, -19.9f);
		Assert.Equal(3f, At.y, 3);
		Assert.InRange(Camera.main.transform.position.x, -26.1f, -25.9f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void R3_BalloonLiftsTheRunnerUntilItsTimerEnds()
	{
		Stage();
		Host.Frame();
		long start = Now;
		// Balloon flight: state 1, the balloon shown, half speed; after 1.5 s the runner is 4.5 to
		// 5.5 high, and the flight ends 4.9 to 8 s after it began.
		runner.setFly(1);
		Assert.Equal(1, runner.flystate);
		Assert.True(Child("Balloon").activeSelf);
		Assert.Equal(runner.speed * 0.5f, runner.playerspeed);
		Host.RunFor(1500);
		Assert.InRange(At.y, 4.5f, 5.5f);
		Assert.True(Host.RunUntil(() => runner.flystate == 0, 8000));
		Assert.InRange(Now - start, 4900, 8000);
		Assert.False(Child("Balloon").activeSelf);
		Assert.NotNull(runner.transform.FindChild("FX_CG_Balloon_Explosion(Clone)"));
		Assert.Equal(runner.speed, runner.playerspeed);
		Assert.True(runner.animation["Player_Run"].enabled);

		// In flight state 2 a first "BackgoundBox" hit is ignored; a hit 600 ms later ends the
		// flight and hides the booster.
		runner.setFly(2);
		GameObject wall = Scene.Make("Wall");
		wall.tag = "BackgoundBox";
		Host.Send(runner.gameObject, "OnCollisionEnter", new Collision(wall));
		Assert.Equal(2, runner.flystate);
		Host.RunFor(600);
		Host.Send(runner.gameObject, "OnCollisionEnter", new Collision(wall));
		Assert.Equal(0, runner.flystate);
		Assert.False(Child("Prop_Booster").activeSelf);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// The pickup stops normal running, sets 1.2 times speed and shows the pogo for 4.9 to 8 s,
	/// then restores the run.
	/// </summary>
	[Fact]
	public void R3_PogoStickPickupRidesThePogoForFiveSeconds()
	{
		Stage();
		GameObject stick = Scene.Make("PogoStickItem");
		stick.AddComponent<CPogoStick>();
		Host.Frame();
		long start = Now;
		Host.Send(stick, "OnCollisionEnter", new Collision(runner.gameObject));
		Assert.True(runner.ispogo);
		Assert.True(runner.isstop);
		Assert.Equal(runner.speed * 1.2f, runner.playerspeed);
		Assert.True(runner.animation["PogoStick"].enabled);
		Assert.True(Child("pogo").activeSelf);
		float x = At.x;
		Host.RunFor(500);
		Assert.False(stick);
		// Lower bound counts only 400 of the 500 ms and only the 0.075 factor; with speed 0.1 that
		// is 3.6.
		Assert.True(At.x < x - runner.speed * 1.2f * 400 * 0.075f);
		Assert.True(Host.RunUntil(() => !runner.ispogo, 8000));
		Assert.InRange(Now - start, 4900, 8000);
		Assert.False(runner.isstop);
		Assert.False(Child("pogo").activeSelf);
		Assert.True(runner.animation["Player_Run"].enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void R3_RecallReserveFlightAndRidingTheRobonoidInFever()
	{
		Stage();
		Scene.Make<Rigidbody>("FeverRobo/Body");
		GameObject robonoid = Scene.Make("Robonoid");
		Clips(robonoid, "TimeOut", "Attack", "PowerOn", "Run");
		robonoid.AddComponent<Rigidbody>();
		Sounds(robonoid, 3);
		Scene.Box("Robonoid/PlayerPosition", Vector3.zero, Vector3.one);
		Scene.Box("Robonoid/FlyTargetpos", Vector3.zero, Vector3.one);
		Scene.Make("Robonoid/Fx_CG_Robonoid_PowerAura").SetActive(false);
		// This first Robonoid serves as the template; its delaytimer is set to 600.
		robonoid.AddComponent<CRobonoidScript>().delaytimer = 600;
		runner.transform.position = new Vector3(60, 0, 6); // away from the world origin
		Host.Frame();
		Host.Send(runner.gameObject, "OnCollisionEnter", new Collision(Scene.Box("Item_Recall_Robonoid", At, Vector3.one)));
		Assert.True(runner.isstop);
		Assert.True(runner.iscontroll);
		Host.Frame();
		Assert.False(GameObject.Find("Item_Recall_Robonoid"));
		// The recall spawns a second CRobonoidScript; the one that is not the template is the
		// ride.
		CRobonoidScript ride = Array.Find(UnityEngine.Object.FindObjectsOfType(typeof(CRobonoidScript)) as CRobonoidScript[], r => r.gameObject != robonoid);
		Assert.NotNull(GameObject.Find("FeverRobo(Clone)"));
		// The ride is placed 6 units toward -x from the runner.
		Assert.InRange(At.x - 6 - ride.transform.position.x, -0.01f, 0.01f);

		Host.Send(runner.gameObject, "OnCollisionEnter", new Collision(Scene.Make("reserve")));
		Assert.True(runner.isreservefever);
		Assert.True(Child("JetPack").activeSelf);
		float x = At.x;
		Host.RunFor(300);
		// Reserve flight must cover more than 0.12 × 250 × 0.075 = 2.25 in the 300 ms run.
		Assert.True(x - At.x > 0.12f * 250 * 0.075f);
		Host.Send(runner.gameObject, "OnTriggerEnter", ride.transform.FindChild("FlyTargetpos").collider);
		Assert.False(runner.isreservefever);
		Assert.True(ride.transform.FindChild("Fx_CG_Robonoid_PowerAura").gameObject.activeSelf);

		Transform seat = ride.transform.FindChild("PlayerPosition");
		// Reaching the seat starts fever: the ride activates, the fever UI shows, the runner stays
		// on the seat and the camera follows its x, and an enemy neither resets it nor swaps its
		// model.
		Host.Send(runner.gameObject, "OnTriggerEnter", seat.collider);
		Assert.True(runner.isfeaver);
		Assert.True(ride.isactive);
		Assert.True(ui.transform.FindChild("fevermode").gameObject.activeSelf);
		Host.RunFrames(3);
		Assert.False(runner.reset);
		Assert.InRange(At.x - seat.position.x, -0.1f, 0.1f);
		Assert.InRange(GameObject.Find("Main Camera").transform.position.x - At.x, -0.1f, 0.1f);
		Host.Send(runner.gameObject, "OnTriggerEnter", Zone("Saw", At, "Enemy"));
		Assert.False(runner.reset);
		Assert.True(Child("Unit_RobotA01").activeSelf);
		Assert.True(Host.RunUntil(() => !runner.isfeaver));
		Assert.False(ride.isactive);
		Assert.False(ui.transform.FindChild("fevermode").gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Both expected heights equal the camera's starting 18 plus the zone's y: 17 for the fixed
	/// zone at -1, 14 for the centering zone at -4.
	/// </summary>
	[Fact]
	public void R4_CameraZonesHoldTheHeightAndTriggerPointsReveal()
	{
		Stage();
		Host.Frame();
		Transform cam = Camera.main.transform;
		Collider fix = Zone("FixCamera", new Vector3(0, -1, 6));
		Host.Send(runner.gameObject, "OnTriggerStay", fix);
		runner.transform.position += Vector3.up * 3;
		Host.RunFrames(5);
		Assert.Equal(17f, cam.position.y, 3);
		Host.Send(runner.gameObject, "OnTriggerExit", fix);
		Assert.False(runner.isfixcamera);

		Host.Send(runner.gameObject, "OnTriggerStay", Zone("CenterCamera", new Vector3(0, -4, 6)));
		Assert.True(Host.RunUntil(() => Math.Abs(cam.position.y - 14) < 0.01f && Math.Abs(cam.position.x - At.x) < 0.5f));

		// A "TriggerPoint" under "Door" reveals the hidden sibling "Body"; the crane's trigger
		// point activates the wire one frame later.
		Scene.Make("Door/Body").SetActive(false);
		Host.Send(runner.gameObject, "OnTriggerEnter", Zone("Door/TriggerPoint", At));
		Assert.True(GameObject.Find("Door/Body"));
		CHitPresentsTrigger wire = Scene.Make<CHitPresentsTrigger>("Crane/Body/Dummy01/Bone_Wire");
		Host.Send(runner.gameObject, "OnTriggerEnter", Zone("Crane/CraneTriggerPoint", At));
		Host.Frame();
		Assert.True(wire.isactive);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void R5_DirectionSwitchTurnsTheRunnerAndRearmsAfterASecond()
	{
		Stage();
		GameObject chaster = Chaster();
		GameObject turn = Zone("Turn", Vector3.zero).gameObject;
		Sounds(turn, 1);
		Scene.Make("Turn/G");
		// With isfixed the switch can be used again: it turns the runner, mirrors the chaser about
		// the runner's x (runner 0, chaser 5 gives -5) and hides "G".
		turn.AddComponent<CSwitchDirectionTrigger>().isfixed = true;
		Host.RunFrames(2);
		float chaserx = chaster.transform.position.x;
		float x = At.x;
		Host.Send(turn, "OnTriggerStay", runner.GetComponent<BoxCollider>());
		Assert.Equal(-1, runner.gamedir);
		Assert.Equal(180f, runner.transform.eulerAngles.y, 1);
		Assert.InRange(2 * x - chaserx - chaster.transform.position.x, -0.01f, 0.01f);
		Assert.False(GameObject.Find("Turn/G"));
		long start = Now;
		Host.Frame();
		// A second touch while "G" is hidden does nothing; "G" returns 0.95 to 3 s later, and the
		// next touch turns the runner back.
		Host.Send(turn, "OnTriggerStay", runner.GetComponent<BoxCollider>());
		Assert.Equal(-1, runner.gamedir);
		Host.RunFor(200);
		Assert.True(At.x > x);
		Assert.True(Host.RunUntil(() => GameObject.Find("Turn/G")));
		Assert.InRange(Now - start, 950, 3000);
		Host.Send(turn, "OnTriggerStay", runner.GetComponent<BoxCollider>());
		Assert.Equal(1, runner.gamedir);

		// Without isfixed the switch turns the runner once, ignores later touches, and then
		// deactivates.
		GameObject once = Zone("Once", Vector3.zero).gameObject;
		Sounds(once, 1);
		once.AddComponent<CSwitchDirectionTrigger>();
		Host.Frame();
		chaserx = chaster.transform.position.x;
		x = At.x;
		Host.Send(once, "OnTriggerStay", runner.GetComponent<BoxCollider>());
		Assert.Equal(-1, runner.gamedir);
		Assert.InRange(2 * x - chaserx - chaster.transform.position.x, -0.01f, 0.01f);
		Host.RunFrames(3);
		Host.Send(once, "OnTriggerStay", runner.GetComponent<BoxCollider>());
		Assert.Equal(-1, runner.gamedir);
		Assert.True(Host.RunUntil(() => !once.activeSelf));
		Assert.Empty(Host.Errors);
	}
}
