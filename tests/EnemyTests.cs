/*
 * Exercises enemy and hazard components against a Player body that carries a collider, a
 * rigidbody, five AudioSources and a disabled CCharacterController, whose fields (reset, isarcade,
 * playerspeed, boosttimer and others) the enemies read and set. Each test builds its objects with
 * the Scene helpers and the builders below, which supply the children, clips and AudioSource
 * counts the components look up. Time is driven with Host.Frame, RunFrames, RunFor and RunUntil,
 * and physics callbacks are injected with Host.Send rather than produced by real contacts. The
 * constructor resets the scene and Dispose clears the host, so objects never carry over between
 * tests.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies and hazards. The runner is the Player body whose flags and speeds they
/// read and write; its own loop is left off (RunnerTests runs it).</summary>
public class EnemyTests : IDisposable
{
	/// <summary>
	/// The runner body every test positions by hand. It sits in the z = 6 lane that the enemies
	/// below are placed in.
	/// </summary>
	readonly GameObject player;
	/// <summary>
	/// The runner's controller, kept disabled so that only its flags and speeds take part; tests
	/// pulse reset and read speeds and timers through it.
	/// </summary>
	readonly CCharacterController runner;

	/// <summary>
	/// Scene.Reset comes first so that nothing built by an earlier test is still found by name.
	/// Five AudioSources are needed because the boost test reads the one at index 4. The inactive
	/// Fx_CG_Itemtake child is what the boost test later finds as an active "(Clone)" under Player.
	/// </summary>
	public EnemyTests()
	{
		Scene.Reset();
		player = Scene.Make("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0, 0, 6);
		player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>();
		for (int i = 0; i < 5; i++) player.AddComponent<AudioSource>();
		Scene.Make("Player/Fx_CG_Itemtake").SetActive(false);
		runner = player.AddComponent<CCharacterController>();
		runner.enabled = false;
	}

	/// <summary>
	/// Runs after each test, so the host's frame loop and its recorded errors start empty for the
	/// next one.
	/// </summary>
	public void Dispose() { Host.Clear(); }

	/// <summary>
	/// The runner's collider, passed as the argument of OnTriggerEnter and OnTriggerStay sends.
	/// </summary>
	Collider Body { get { return player.GetComponent<Collider>(); } }

	/// <summary>
	/// Reuses an existing Animation when there is one, so two calls with different lengths add to
	/// the same component. Charger, for example, adds four 0.3 s clips and then a 1 s Flopdown.
	/// Only Run and Fly loop; every other clip keeps WrapMode.Default.
	/// </summary>
	static void Clips(GameObject go, float length, params string[] names)
	{
		Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string n in names)
			anim.AddClip(new AnimationClip { name = n, length = length, wrapMode = n == "Run" || n == "Fly" ? WrapMode.Loop : WrapMode.Default }, n);
	}

	/// <summary>
	/// A box with a rigidbody of the given mass; the crates that knock enemies down use mass 5 or
	/// 6.
	/// </summary>
	static GameObject Thing(string path, Vector3 place, float mass = 1f)
	{
		GameObject go = Scene.Box(path, place, Vector3.one);
		go.AddComponent<Rigidbody>().mass = mass;
		return go;
	}

	/// <summary>What the enemies look up: the UI marker template and falloff explosion, the common
	/// effects, the stage's end point and the emoticon template (its script off, as copies enable it).</summary>
	static void Stage()
	{
		GameObject other = Scene.Make("UI/other");
		other.AddComponent<CDisplayNavy>();
		Scene.Make("UI/other/active").SetActive(false);
		Scene.Make("UI/other/deactive");
		// The marker template is hidden only after its children exist. That is why the charger
		// test can pick out the single active CDisplayNavy under UI, which must be a copy.
		other.SetActive(false);
		Scene.Make("UI/falloff explosion").SetActive(false);
		// The common effects start inactive; the knockdown tests later find active "(Clone)"
		// instances such as Fx_CG_Dizziness parented under the enemy.
		foreach (string fx in new[] { "FX_CG_ItemDropHit_Spark", "Fx_CG_Dizziness", "Fx_CG_Dizziness_boss", "Fx_CG_Trace_GaurdWeapon" })
			Scene.Make("GameEffectCommon/" + fx).SetActive(false);
		Scene.Make<CGameEndPoint>("Stage1").transform.position = new Vector3(-300, 0, 0);
		GameObject emoticon = Scene.Make("enemy_emoticon");
		emoticon.AddComponent<MeshRenderer>();
		emoticon.AddComponent<CEmotion>().enabled = false;
	}

	/// <summary>A charging enemy with the clips, children and three AudioSources it looks up.</summary>
	static CEnemyA2Controller Charger(string name, Vector3 place)
	{
		GameObject go = Thing(name, place);
		go.tag = "Enemy";
		Clips(go, 0.3f, "Idle", "Attack", "Run", "Fly");
		Clips(go, 1f, "Flopdown");
		foreach (string child in new[] { "Shadow", "FlyPoint", "ShadowPoint", "Fx_CG_TraceDust", "Dummy01/Bip01/Bip01 Pelvis" }) Scene.Make(name + "/" + child);
		Scene.Make(name + "/emoticon").SetActive(false);
		for (int i = 0; i < 3; i++) go.AddComponent<AudioSource>();
		CEnemyA2Controller enemy = go.AddComponent<CEnemyA2Controller>();
		// direction 1 and removedistance 8 are the values the charger tests run with. The
		// knockdown test later opens a gap of about 20 units between runner and charger and
		// expects the charger to be destroyed.
		enemy.direction = 1;
		enemy.removedistance = 8;
		return enemy;
	}

	/// <summary>The middle boss: Body with its four clips (PowerOn the default), a fireball template
	/// with FX_AutoClear off, and the Chaster it hides.</summary>
	static CMiddleBossHammer Boss()
	{
		GameObject body = Scene.Box("MiddleBoss/Body", new Vector3(5, 0, 6), Vector3.one);
		Clips(body, 0.2f, "Idle", "Attack", "PowerOn", "PowerOff");
		// PowerOn is made the default clip before CMiddleBossHammer is added, so the boss finds it
		// as its starting clip.
		body.animation.clip = body.animation.GetClip("PowerOn");
		// The fireball template is parked at y = -50. With FX_AutoClear disabled on it, the
		// template is excluded when the boss test counts enabled FX_AutoClear components as thrown
		// fireballs.
		GameObject fireball = Thing("Fireball", new Vector3(0, -50, 0));
		fireball.AddComponent<FX_AutoClear>().enabled = false;
		// The boss test expects this object to be hidden when the boss powers on and shown again
		// when the boss is gone.
		Scene.Make("Chaster");
		CMiddleBossHammer boss = body.AddComponent<CMiddleBossHammer>();
		boss.fireball = fireball;
		return boss;
	}

	/// <summary>A coke bomb with the children it shows and drops (seven: one spent piece less than six removes it).</summary>
	static CCokeScripts Coke(Vector3 place)
	{
		GameObject bomb = Thing("Coke", place);
		foreach (string child in new[] { "FX_CG_CommonReadyB01", "mesh/Trail", "guide", "Fx_CG_CokeBomb_ExplosionA01", "cap", "label", "shadow" }) Scene.Make("Coke/" + child);
		// The explosion child starts inactive; the bomb tests wait for it to turn active as the
		// sign that the blast went off.
		bomb.transform.FindChild("Fx_CG_CokeBomb_ExplosionA01").gameObject.SetActive(false);
		for (int i = 0; i < 3; i++) bomb.AddComponent<AudioSource>();
		return bomb.AddComponent<CCokeScripts>();
	}

	/// <summary>
	/// Builds a robot Body under the given root at x = 20 with 0.2 s Idle, PowerOn and PowerOff
	/// clips, plus two AudioSources. The Attack clip takes the given length: the throw test passes
	/// 4 s, so the 0.2 normalized point it waits for falls 0.8 s into the attack, while the other
	/// robot tests use 0.3 s.
	/// </summary>
	static CRobot Robot(string root, float attack)
	{
		GameObject body = Scene.Box(root + "/Body", new Vector3(20, 0, 6), Vector3.one);
		Clips(body, 0.2f, "Idle", "PowerOn", "PowerOff");
		Clips(body, attack, "Attack");
		body.AddComponent<AudioSource>();
		body.AddComponent<AudioSource>();
		return body.AddComponent<CRobot>();
	}

	/// <summary>
	/// Wall-clock milliseconds: DateTime ticks are 100 ns, so dividing by 10000 gives ms. The
	/// timing windows below, such as 1700–3500, are in these units.
	/// </summary>
	static long Now { get { return DateTime.Now.Ticks / 10000; } }

	[Fact]
	public void WalkerDropsAtItsSpotWalksAtTheRunnerAndIsParked()
	{
		// Parked far off at x = 1400 and kinematic until the runner reaches its spot.
		GameObject walker = Thing("Walker", new Vector3(1400, 0, 0));
		walker.rigidbody.isKinematic = true;
		Clips(walker, 1f, "Take 001");
		CEnemy enemy = walker.AddComponent<CEnemy>();
		// One spot at x = 5 with appear point 0. With the runner at x = 10 the spot is not
		// reached, so the walker stays parked for three frames.
		enemy.spotpoint.Add(5);
		enemy.appearpoint.Add(0);
		player.transform.position = new Vector3(10, 0, 6);
		Host.RunFrames(3);
		Assert.Equal(1400, walker.transform.position.x);

		// Moving the runner to x = 5 crosses the spot. pointindex goes to 1, and the walker drops
		// from y = 7 under gravity and then walks toward the runner (x rising past 0.5).
		player.transform.position = new Vector3(5, 0, 6);
		Host.Frame();
		Assert.Equal(1, enemy.pointindex);
		Assert.False(walker.rigidbody.isKinematic);
		Assert.True(walker.rigidbody.useGravity);
		Assert.Equal(7, walker.transform.position.y);
		Assert.True(Host.RunUntil(() => walker.transform.position.x > 0.5f));

		// Touching the runner parks it back at (1400, 0, 0) as a kinematic body.
		Host.Send(walker, "OnCollisionEnter", new Collision(player));
		Assert.Equal(new Vector3(1400, 0, 0), walker.transform.position);
		Assert.True(walker.rigidbody.isKinematic);

		// pointindex stays at 1 while the runner is still on the spot, so the walker is not
		// dropped a second time there.
		Host.Frame();
		Assert.Equal(1, enemy.pointindex);
		player.transform.position = new Vector3(10, 0, 6);
		// reset is held for exactly one frame as a pulse. With the runner back at x = 10, the
		// pulse rewinds pointindex to 0, and crossing x = 5 again drops the walker from y = 7 once
		// more.
		runner.reset = true;
		Host.Frame();
		runner.reset = false;
		Assert.Equal(0, enemy.pointindex);
		player.transform.position = new Vector3(5, 0, 6);
		Host.Frame();
		Assert.Equal(1, enemy.pointindex);
		Assert.Equal(7, walker.transform.position.y);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ChargerAlertsRunsIsKnockedDownThrownOffAndExplodesBehind()
	{
		Stage();
		Scene.Camera("Main Camera", new Vector3(0, 3, -60), "MainCamera");
		CEnemyA2Controller enemy = Charger("Charger", new Vector3(10, 0, 6));
		GameObject go = enemy.gameObject;
		// The charger is inactive while the runner is at x = 0, four units behind it.
		Host.RunFrames(3);
		Assert.False(enemy.isactive);
		// Of the CDisplayNavy objects under UI, only one is active: the marker copy made for this
		// charger, since the template was hidden.
		GameObject navy = Scene.Make("UI").GetComponentsInChildren<CDisplayNavy>().Single(n => n.gameObject.activeSelf).gameObject;

		Assert.False(go.transform.FindChild("emoticon").gameObject.activeSelf);

		// At x = 12 the runner has passed the charger. This shows the emoticon child and an
		// enabled CEmotion copy of the template, but does not yet activate the charger.
		player.transform.position = new Vector3(12, 0, 6);
		Host.Frame();
		Assert.True(go.transform.FindChild("emoticon").gameObject.activeSelf);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(CEmotion)), e => ((CEmotion)e).enabled);
		Assert.False(enemy.isactive);
		// Putting the runner at x = 5 activates the charger. Its marker shows the "active" child,
		// Run plays, and the charger moves toward lower x.
		player.transform.position = new Vector3(5, 0, 6);
		Assert.True(Host.RunUntil(() => enemy.isactive));
		Assert.True(navy.transform.FindChild("active").gameObject.activeSelf);
		Assert.True(go.animation["Run"].enabled);
		Assert.True(Host.RunUntil(() => go.transform.position.x < 9.8f));

		// A mass-5 crate dropped on the charger knocks it down. Flopdown plays, the crate is given
		// a velocity, and a dizziness copy with a CDestroyTimer is parented to the charger.
		GameObject crate = Thing("Crate", go.transform.position + new Vector3(0, 3, 0), 5);
		Host.Send(go, "OnCollisionEnter", new Collision(crate));
		Assert.True(go.animation["Flopdown"].enabled);
		Assert.NotEqual(Vector3.zero, crate.rigidbody.velocity);
		Transform dizziness = go.transform.FindChild("Fx_CG_Dizziness(Clone)");
		Assert.NotNull(dizziness.GetComponent<CDestroyTimer>());
		// The charger holds still for at least three frames and then runs on below its
		// knocked-down x. !dizziness uses UnityEngine.Object's bool conversion, which turns false
		// once the object is destroyed.
		float x = go.transform.position.x;
		Host.RunFrames(3);
		Assert.Equal(x, go.transform.position.x);
		Assert.True(Host.RunUntil(() => go.animation["Run"].enabled && go.transform.position.x < x - 0.05f));
		Assert.True(Host.RunUntil(() => !dizziness));

		// bounceout moves the charger back in z by more than 2 within three frames, after which it
		// falls under gravity as a non-kinematic body.
		enemy.bounceout();
		float z = go.transform.position.z;
		Host.RunFrames(3);
		Assert.True(go.transform.position.z < z - 2);
		Assert.True(Host.RunUntil(() => go.rigidbody.useGravity && !go.rigidbody.isKinematic));

		// With the runner 20 units ahead, the charger is destroyed within one frame. A falloff
		// explosion copy is shown, and the marker copy goes too.
		player.transform.position = new Vector3(30, 0, 6);
		Host.Frame();
		Assert.False(enemy);
		Assert.True(GameObject.Find("falloff explosion(Clone)").activeSelf);
		Assert.True(Host.RunUntil(() => !navy));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WaitingChargerTurnsToTheRunnerAndKeepsItsWayAfterAJump()
	{
		Stage();
		Scene.Camera("Main Camera", new Vector3(0, 3, -60), "MainCamera");
		CEnemyA2Controller enemy = Charger("Charger", new Vector3(10, 0, 6));
		// With isoption set and the runner ahead at x = 15, the charger activates and moves toward
		// higher x, the runner's side, instead of the lower x the other test shows.
		enemy.isoption = true;
		player.transform.position = new Vector3(15, 0, 6);
		Assert.True(Host.RunUntil(() => enemy.isactive && enemy.transform.position.x > 10.2f));
		// Landing from a jump (isjump plus a ground collision) must not turn the charger around;
		// it keeps gaining x afterwards.
		enemy.isjump = true;
		Host.Send(enemy.gameObject, "OnCollisionEnter", new Collision(Scene.Make("Ground")));
		float x = enemy.transform.position.x;
		Assert.True(Host.RunUntil(() => enemy.transform.position.x > x + 0.2f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EmoticonKeepsItsRemainingTimeOverAPause()
	{
		GameObject face = Scene.Make("Emoticon");
		face.AddComponent<MeshRenderer>();
		face.AddComponent<CEmotion>();
		// Worked timing: about 2000 ms passes before the pause and 5500–7500 ms after the resume.
		// That is 7.5–9.5 s of running time in total, while the 1000 ms spent paused is not part
		// of the window.
		Host.RunFor(2000);
		CUVAni.Instance.pause();
		Host.RunFor(1000);
		CUVAni.Instance.resume();
		Assert.True(face.activeSelf);
		long resumed = Now;
		Assert.True(Host.RunUntil(() => !face.activeSelf, 9000));
		Assert.InRange(Now - resumed, 5500, 7500);
	}

	[Fact]
	public void FlyingChaserAppearsBehindFollowsIsStunnedAndPutsOutFire()
	{
		Stage();
		GameObject chaser = Thing("Chaser", Vector3.zero);
		Clips(chaser, 0.5f, "Fly", "Attack", "Halting", "Stun");
		chaser.AddComponent<CChaserScripts>();
		// On its first frame the chaser places itself at runner + (10, 4, 0): (0, 0, 6) becomes
		// (10, 4, 6). It then flies toward lower x.
		Host.Frame();
		Assert.Equal(new Vector3(10, 4, 6), chaser.transform.position);
		Assert.True(Host.RunUntil(() => chaser.transform.position.x < 9.8f));

		// The same offset holds after the runner jumps to (-15, 1, 6): the chaser is placed at
		// (-5, 5, 6) on the next frame.
		player.transform.position = new Vector3(-15, 1, 6);
		Host.Frame();
		Assert.Equal(new Vector3(-5, 5, 6), chaser.transform.position);

		// A mass-6 crate stuns the chaser. Stun plays and a timed dizziness copy appears, the
		// chaser stays at x = -5 for at least 300 ms, and then it moves on toward lower x.
		GameObject crate = Thing("Crate", new Vector3(-5, 8, 6), 6);
		Host.Send(chaser, "OnCollisionEnter", new Collision(crate));
		Assert.True(chaser.animation["Stun"].enabled);
		Assert.NotNull(chaser.transform.FindChild("Fx_CG_Dizziness(Clone)").GetComponent<CDestroyTimer>());
		Host.RunFor(300);
		Assert.Equal(-5, chaser.transform.position.x);
		Assert.True(Host.RunUntil(() => chaser.transform.position.x < -5.1f));

		// A CFireReset object the chaser collides with is destroyed. The check waits a frame
		// because Unity's Destroy takes effect at the end of the frame.
		GameObject torch = Scene.Make("Torch");
		torch.AddComponent<CFireReset>();
		Host.Send(chaser, "OnCollisionEnter", new Collision(torch));
		Host.Frame();
		Assert.False(torch);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GroundChaserRunsOnlyInItsStretch()
	{
		// Parked at x = 1400 and stays there while the runner is at x = 40.
		GameObject chaster = Thing("Chaster", new Vector3(1400, 0, 0));
		Clips(chaster, 1f, "Take 001");
		chaster.AddComponent<CChasterScripts>();
		player.transform.position = new Vector3(40, 0, 6);
		Host.RunFrames(3);
		Assert.Equal(1400, chaster.transform.position.x);

		// With the runner at x = 60, the chaster appears between x = 60 and 66 under gravity and
		// runs toward lower x.
		player.transform.position = new Vector3(60, 0, 6);
		Assert.True(Host.RunUntil(() => chaster.transform.position.x < 65.9f));
		Assert.True(chaster.transform.position.x > 60);
		Assert.True(chaster.rigidbody.useGravity);

		// At x = 80 it reappears ahead of the runner, faces yaw 270, and again moves toward lower
		// x within 1000 ms.
		player.transform.position = new Vector3(80, 0, 6);
		Assert.True(Host.RunUntil(() => chaster.transform.position.x > 80));
		Assert.Equal(270, chaster.transform.eulerAngles.y, 1);
		Assert.True(Host.RunUntil(() => chaster.transform.position.x < 85.9f, 1000));

		// Moving the runner back to x = 45 parks the chaster at (1400, 0, 0) with gravity off
		// within one frame.
		player.transform.position = new Vector3(45, 0, 6);
		Host.Frame();
		Assert.Equal(new Vector3(1400, 0, 0), chaster.transform.position);
		Assert.False(chaster.rigidbody.useGravity);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MiddleBossThrowsTwoFireballsPerAttackAndGoesAtZeroHitPoints()
	{
		Stage();
		CMiddleBossHammer boss = Boss();
		// Two hit points make the hit sequence below distinguishable: one of the three decreaseHP
		// calls must not count.
		boss.hitpoint = 2;
		GameObject chaster = GameObject.Find("Chaster");
		// isarcade is set so the test can see that powering on the boss clears it.
		runner.isarcade = true;
		Host.Frame();
		boss.on("Blue");
		Assert.False(chaster.activeSelf);
		Assert.False(runner.isarcade);
		// Thrown fireballs are the enabled FX_AutoClear components; the disabled template is left
		// out.
		Func<FX_AutoClear[]> thrown = () => UnityEngine.Object.FindObjectsOfType(typeof(FX_AutoClear)).Cast<FX_AutoClear>().Where(f => f.enabled).ToArray();
		// The first volley has exactly two fireballs, both moving toward +x. A later volley raises
		// the count, and both first fireballs are destroyed within the 8000 limit.
		Assert.True(Host.RunUntil(() => thrown().Length >= 2));
		FX_AutoClear[] first = thrown();
		Assert.Equal(2, first.Length);
		Assert.All(first, f => Assert.True(f.rigidbody.velocity.x > 0));
		Assert.True(Host.RunUntil(() => thrown().Length > 2));
		Assert.True(Host.RunUntil(() => !first[0] && !first[1], 8000));

		// Worked trace with hitpoint 2: the first hit shows the Dizz child. A second hit while
		// Dizz is still there leaves the boss alive. After Dizz is destroyed, a third hit removes
		// MiddleBoss, shows Chaster again and sets isarcadeend.
		boss.decreaseHP();
		Transform dizz = boss.transform.FindChild("Dizz");
		Assert.True(dizz.gameObject.activeSelf);
		boss.decreaseHP();
		Host.RunFrames(2);
		Assert.True(boss);
		UnityEngine.Object.Destroy(dizz.gameObject);
		Host.Frame();
		boss.decreaseHP();
		Host.Frame();
		Assert.False(GameObject.Find("MiddleBoss"));
		Assert.True(chaster.activeSelf);
		Assert.True(runner.isarcadeend);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StageRobotAttacksOnBluePowersOffOnRedAndRalliesBetweenCheckpoints()
	{
		CRobot robot = Robot("Robot", 0.3f);
		Animation anim = robot.animation;
		GameObject trigger = Scene.Box("Robot/PlayerTrigger", new Vector3(15, 0, 6), Vector3.one);
		trigger.AddComponent<CRobotOnPlayerTrigger>();
		// State 1 is the idle robot; entering the player trigger hides the trigger, sets state 2
		// and starts Attack.
		Host.Frame();
		Assert.Equal(1, robot.state);

		Host.Send(trigger, "OnTriggerEnter", Body);
		Assert.False(trigger.activeSelf);
		Assert.Equal(2, robot.state);
		Assert.True(Host.RunUntil(() => anim["Attack"].enabled));

		// Red plays PowerOff, returns the robot to state 1, and Attack is no longer running 500 ms
		// later.
		robot.on("Red");
		Assert.True(anim["PowerOff"].enabled);
		Assert.True(Host.RunUntil(() => robot.state == 1));
		Host.RunFor(500);
		Assert.False(anim["Attack"].enabled);

		// The UI camera sits at x = 100 with On at x = 98 and Off at x = 102, one on each side, so
		// Scene.Tap can hit each box through it. Tapping On hides the Blue remote and starts the
		// attack; tapping Off returns the robot to state 1.
		Camera uicam = Scene.Camera("Uicam", new Vector3(100, 0, -10));
		GameObject on = Scene.Box("Uicam/On", new Vector3(98, 0, 0), Vector3.one);
		GameObject off = Scene.Box("Uicam/Off", new Vector3(102, 0, 0), Vector3.one);
		GameObject remote = Scene.Make("Robot/Switch_UI/Blue");
		remote.AddComponent<CRemoteRobot>();
		Host.Frame();
		Scene.Tap(uicam, on);
		Assert.False(remote.activeSelf);
		Assert.True(Host.RunUntil(() => anim["Attack"].enabled));
		// The remote is shown again before Off is tapped, since the On tap hid it.
		remote.SetActive(true);
		Scene.Tap(uicam, off);
		Assert.Equal(1, robot.state);
		Host.RunFor(500);
		Assert.False(anim["Attack"].enabled);

		// A rally robot given direction right first moves toward lower x from x = 20. After a
		// checkpoint trigger it moves toward higher x.
		CRobot rally = Robot("Rally", 0.3f);
		rally.isrally = true;
		rally.direction = Vector3.right;
		Host.Frame();
		Assert.True(Host.RunUntil(() => rally.transform.position.x < 19.8f));
		Host.Send(rally.gameObject, "OnTriggerEnter", Scene.Box("checkpoint", Vector3.zero, Vector3.one).GetComponent<Collider>());
		float x = rally.transform.position.x;
		Assert.True(Host.RunUntil(() => rally.transform.position.x > x + 0.2f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RallyRobotTakesBlueWhilePoweringOffAndGoesBackToItsStartIdleOnReset()
	{
		CRobot robot = Robot("Robot", 0.3f);
		Animation anim = robot.animation;
		robot.isrally = true;
		robot.direction = Vector3.right;
		Assert.True(Host.RunUntil(() => robot.transform.position.x < 19.5f));
		Host.Send(robot.gameObject, "OnTriggerEnter", Scene.Box("checkpoint", Vector3.zero, Vector3.one).GetComponent<Collider>());
		// Blue, then Red and Blue again while the robot is still powering off, must still end with
		// Attack playing.
		robot.on("Blue");
		Assert.True(Host.RunUntil(() => anim["Attack"].enabled));
		robot.on("Red");
		robot.on("Blue");
		Assert.True(Host.RunUntil(() => anim["Attack"].enabled));

		// A one-frame reset pulse returns the robot to x = 20 with yaw 0. Within 500 ms it is back
		// in state 1 without attacking and walking toward lower x again.
		runner.reset = true;
		Host.Frame();
		runner.reset = false;
		Assert.Equal(20, robot.transform.position.x, 1);
		Assert.Equal(0, robot.transform.eulerAngles.y, 1);
		Host.RunFor(500);
		Assert.Equal(1, robot.state);
		Assert.False(anim["Attack"].enabled);
		Assert.True(robot.transform.position.x < 19.9f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RobotAttackThrowsTheRunnerAndAHeavyBodyItGrabs()
	{
		CRobot robot = Robot("Robot", 4f);
		// The hand bone chain under which the robot looks for pickpos and the spark effect.
		// pickpos is placed at (20, 3, 6) so the grabbed crate's position can be checked against
		// it.
		string hand = "Robot/Body/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/";
		Scene.Make(hand + "pickpos").transform.position = new Vector3(20, 3, 6);
		Scene.Make(hand + "Fx_CG_Claws_Spark");
		robot.gameObject.AddComponent<CTutorialsituation>();
		GameObject blade = Scene.Box("Robot/Lcollider", new Vector3(19, 0, 6), Vector3.one);
		blade.AddComponent<CBladeColliderScripts>();
		GameObject crate = Thing("Crate", new Vector3(19, 0, 6), 6);
		// Before power-on, neither the blade's trigger nor the robot's trigger moves anything: the
		// runner stays at z = 6 and the crate at x = 19.
		Host.RunFrames(2);
		Host.Send(blade, "OnTriggerStay", Body);
		Host.Send(robot.gameObject, "OnTriggerStay", crate.GetComponent<Collider>());
		Host.Frame();
		Assert.Equal(6, player.transform.position.z);
		Assert.Equal(19, crate.transform.position.x);

		robot.on("Blue");
		AnimationState attack = robot.animation["Attack"];
		// With the 4 s Attack clip, normalizedTime 0.2 is reached 0.8 s in. From then on the blade
		// throws the runner to z = 10 with upward speed, and the grabbed crate snaps to pickpos as
		// a kinematic body on the next frame.
		Assert.True(Host.RunUntil(() => attack.enabled && attack.normalizedTime >= 0.2f));
		Host.Send(blade, "OnTriggerStay", Body);
		Host.Send(robot.gameObject, "OnTriggerStay", crate.GetComponent<Collider>());
		Assert.Equal(10, player.transform.position.z);
		Assert.True(player.rigidbody.velocity.y > 0);
		Host.Frame();
		Assert.Equal(new Vector3(20, 3, 6), crate.transform.position);
		Assert.True(crate.rigidbody.isKinematic);

		// The crate is later released with positive y and negative z velocity, and the robot is
		// back in state 1.
		Assert.True(Host.RunUntil(() => !crate.rigidbody.isKinematic));
		Assert.True(crate.rigidbody.velocity.y > 0 && crate.rigidbody.velocity.z < 0);
		Assert.Equal(1, robot.state);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RobotB01PowersOnByContactArmsItsWeaponAndPowersOff()
	{
		Stage();
		GameObject robot = Scene.Box("RobotB01", new Vector3(10, 0, 6), Vector3.one);
		Clips(robot, 0.2f, "Idle", "PowerOn", "PowerOff");
		Clips(robot, 2f, "Attack");
		// Four sources with clips; the test expects the one at index 3 to be playing once the
		// weapon is armed.
		for (int i = 0; i < 4; i++) robot.AddComponent<AudioSource>().clip = new AudioClip();
		robot.AddComponent<CRobotEnemyB01AniController>();
		GameObject on = Scene.Make<MeshRenderer>("RobotB01/On").gameObject;
		on.AddComponent<CRobotOnTrigger>();
		GameObject off = Scene.Make<MeshRenderer>("RobotB01/Off").gameObject;
		off.AddComponent<CRobotOffTriger>();
		GameObject weapon = Scene.Make("RobotB01/Weapon");
		weapon.AddComponent<CAttackEffects>();
		AnimationState attack = robot.animation["Attack"];
		Host.RunFrames(2);

		// Contact with On hides that trigger and starts the attack cycle.
		Host.Send(on, "OnCollisionEnter", new Collision(player));
		Assert.False(on.activeSelf);
		// RunUntil only reports the final predicate, so this flag accumulates across frames
		// whether the weapon was still Untagged during the first half of Attack before it became
		// Enemy.
		bool firstHalfUntagged = false;
		Assert.True(Host.RunUntil(() =>
		{
			firstHalfUntagged |= attack.enabled && attack.normalizedTime < 0.5f && weapon.tag == "Untagged";
			return weapon.tag == "Enemy";
		}));
		Assert.True(firstHalfUntagged);
		// While armed, the weapon holds one child effect. Later it returns to Untagged with no
		// children.
		Assert.Equal(1, weapon.transform.childCount);
		Assert.True(robot.GetComponents<AudioSource>()[3].isPlaying);
		Assert.True(Host.RunUntil(() => weapon.tag == "Untagged" && weapon.transform.childCount == 0));

		// Contact with Off hides that trigger and plays PowerOff; Attack is stopped within 800 ms.
		Host.Send(off, "OnCollisionEnter", new Collision(player));
		Assert.False(off.activeSelf);
		Assert.True(robot.animation["PowerOff"].enabled);
		Host.RunFor(800);
		Assert.False(attack.enabled);

		// A reset pulse shows both triggers again, stops all animation and rewinds PowerOn to time
		// 0.
		runner.reset = true;
		Host.Frame();
		runner.reset = false;
		Assert.True(on.activeSelf && off.activeSelf);
		Assert.False(robot.animation.isPlaying);
		Assert.Equal(0, robot.animation["PowerOn"].time);

		// Three switch boxes at x = 98, 100 and 102 line up under the UI camera at x = 100, so the
		// middle one (UI_Switch/1) is the one centred in front of it.
		Camera uicam = Scene.Camera("Uicam", new Vector3(100, 0, -10));
		for (int i = 0; i < 3; i++)
		{
			Scene.Box("UI_Switch/" + i, new Vector3(98 + 2 * i, 0, 0), Vector3.one);
			Scene.Make("RobotB01/Switch/" + i);
		}
		UISwitch panel = Scene.Make<UISwitch>("UI_Switch");
		GameObject toggle = Scene.Make("RobotB01/Switch");
		toggle.AddComponent<CRobotOnOffSwitch>();
		Host.Send(on, "OnCollisionEnter", new Collision(player));
		Assert.True(Host.RunUntil(() => attack.enabled));
		// Touching the switch trigger sets the panel to state 1. Tapping box 1 then powers the
		// robot off, hides the switch and leaves the panel in state 3.
		Host.Send(toggle, "OnTriggerEnter", Body);
		Assert.Equal(1, panel.state);
		Scene.Tap(uicam, GameObject.Find("UI_Switch/1"));
		Assert.True(robot.animation["PowerOff"].enabled);
		Assert.False(toggle.activeSelf);
		Assert.Equal(3, panel.state);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CokeBlastOnTheExecutorFreesTheCaptiveWhoRunsAndDropsARecallItem()
	{
		Scene.Make("Group").AddComponent<AudioSource>();
		GameObject target = Thing("Group/Excutor/HitTarget", new Vector3(3, 0, 6));
		target.rigidbody.isKinematic = true;
		Scene.Make<CExcutor>("Group/Excutor");
		GameObject captive = Thing("Group/Captive", new Vector3(4, 0, 6));
		captive.AddComponent<CDeadorAllive>();
		GameObject runaway = Scene.Make("Group/Runaway");
		Clips(runaway, 1f, "Arrested");
		runaway.animation.clip = runaway.animation.GetClip("Arrested");
		runaway.AddComponent<CRunaway>();
		runaway.SetActive(false);
		// The recall template is parked at y = -20 and kinematic, which lets the later Single
		// lookup pick out the non-kinematic copy by name.
		Thing("Item_Recall_Robonoid", new Vector3(0, -20, 0)).rigidbody.isKinematic = true;
		CCokeScripts coke = Coke(new Vector3(2, 0, 6));
		Host.Frame();

		// The collision first hides the bomb's mesh; only the OnTriggerStay that follows applies
		// the blast to the target.
		Host.Send(coke.gameObject, "OnCollisionEnter", new Collision(target));
		Assert.True(Host.RunUntil(() => !coke.transform.FindChild("mesh").gameObject.activeSelf));
		// The blast on the executor's target hides the captive and shows Runaway at the captive's
		// spot (4, 0, 6) playing Arrested. It also plays the Group's audio, drops a recall copy at
		// (-2, 5, 6) and pushes the target toward +z.
		Host.Send(coke.gameObject, "OnTriggerStay", target.GetComponent<Collider>());
		Assert.False(captive.activeSelf);
		Assert.True(runaway.activeSelf && runaway.animation["Arrested"].enabled);
		Assert.Equal(new Vector3(4, 0, 6), runaway.transform.position);
		Assert.True(Scene.Make("Group").GetComponent<AudioSource>().isPlaying);
		Rigidbody recall = UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>().Single(r => r.name == "Item_Recall_Robonoid" && !r.isKinematic);
		Assert.Equal(new Vector3(-2, 5, 6), recall.transform.position);
		Assert.True(target.rigidbody.velocity.z > 0);
		Assert.True(Host.RunUntil(() => runaway.transform.position.z > 6.2f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ElectroBallChargesOpensItsEmpAndExplodes()
	{
		Stage();
		GameObject ball = Thing("ElectroBall", new Vector3(10, 0, 6));
		Scene.Make("ElectroBall/Normal");
		foreach (string child in new[] { "Actived", "Emp", "explosion" }) Scene.Make("ElectroBall/" + child).SetActive(false);
		ball.AddComponent<CElectroyBall>();
		GameObject emp = ball.transform.FindChild("Emp").gameObject;
		emp.AddComponent<CEmpArea>();
		CEnemyA2Controller enemy = Charger("Charger", new Vector3(40, 0, 6));
		Scene.Make("Spark/Fx_CG").SetActive(false);
		Scene.Make("Spark/Switch_UI");
		CElectricSparkController machine = Scene.Box("Spark/Body", new Vector3(12, 0, 6), Vector3.one).AddComponent<CElectricSparkController>();
		machine.isauto = true;
		// Speed 0.02 gives a value to compare against: the EMP should cut it to a tenth and then
		// restore it.
		runner.setSpeed(0.02f);
		Host.RunFrames(2);

		// A crate hit swaps Normal for Actived. The EMP opens 1.7–3.5 s after that hit.
		Host.Send(ball, "OnCollisionEnter", new Collision(Thing("Crate", new Vector3(10, 1, 6))));
		Assert.True(ball.transform.FindChild("Actived").gameObject.activeSelf);
		Assert.False(ball.transform.FindChild("Normal").gameObject.activeSelf);
		long lit = Now;
		Assert.True(Host.RunUntil(() => emp.activeSelf));
		Assert.InRange(Now - lit, 1700, 3500);

		// The charger enters the field while the runner and the spark machine stay in it. The
		// charger's speed drops to 0, the runner's to 0.002 (0.02 / 10), and the machine is
		// switched on.
		Host.Send(emp, "OnTriggerEnter", enemy.GetComponent<Collider>());
		Host.Send(emp, "OnTriggerStay", Body);
		Host.Send(emp, "OnTriggerStay", machine.GetComponent<Collider>());
		Host.Frame();
		Assert.Equal(0.002f, runner.playerspeed, 5);
		Assert.Equal(0, enemy.speed);
		Assert.True(machine.isOn());

		// The field closes 6.5–9 s after the crate hit and the explosion shows. The runner is back
		// at 0.02 and boosting, the charger returns to startspeed in Flopdown, and the machine is
		// off.
		Assert.True(Host.RunUntil(() => !emp.activeSelf, 7000));
		Assert.InRange(Now - lit, 6500, 9000);
		Assert.True(ball.transform.FindChild("explosion").gameObject.activeSelf);
		Assert.Equal(0.02f, runner.playerspeed);
		Assert.True(runner.isboosting);
		Assert.Equal(enemy.startspeed, enemy.speed);
		Assert.True(enemy.animation["Flopdown"].enabled);
		Assert.False(machine.isOn());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SparkEmitterMakesItsCopiesOnBlueOrByItself()
	{
		GameObject fx = Scene.Make("Spark/Fx_CG");
		fx.SetActive(false);
		// This emitter is not automatic, so it makes no copies until Blue. The automatic one makes
		// its three copies by itself.
		CElectricSparkController spark = Scene.Make<CElectricSparkController>("Spark/Body");
		spark.repeatcount = 2;
		spark.gentime = 0.5f;
		Scene.Make("Auto/Fx_CG").SetActive(false);
		CElectricSparkController auto = Scene.Make<CElectricSparkController>("Auto/Body");
		auto.repeatcount = 3;
		auto.gentime = 0.2f;
		auto.isauto = true;
		Assert.True(Host.RunUntil(() => auto.transform.childCount == 3));
		Assert.Equal(0, spark.transform.childCount);

		// After Blue, the first copies appear no earlier than 700 ms, and the count stops at
		// repeatcount = 2 even after another 500 ms. Copies are active, at local (0, -8, 0).
		spark.on("Blue");
		long on = Now;
		Assert.True(Host.RunUntil(() => spark.transform.childCount == 2));
		Assert.True(Now - on >= 700);
		Host.RunFor(500);
		Assert.Equal(2, spark.transform.childCount);
		Assert.Equal(3, auto.transform.childCount);
		Transform copy = spark.transform.GetChild(0);
		Assert.True(copy.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, -8, 0), copy.localPosition);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SparkEmitterLeavesAPauseOutOfItsTime()
	{
		Scene.Make("Spark/Fx_CG").SetActive(false);
		CElectricSparkController spark = Scene.Make<CElectricSparkController>("Spark/Body");
		// Worked timing: 300 ms runs before the pause, and 1500 ms is spent paused. If the pause
		// counted, 300 + 1500 would already exceed gentime 1.5 s and a copy would appear at once.
		// Requiring at least 700 ms after the resume shows the paused time is left out.
		spark.gentime = 1.5f;
		spark.isauto = true;
		Host.RunFor(300);
		CUVAni.Instance.pause();
		Host.RunFor(1500);
		CUVAni.Instance.resume();
		long resumed = Now;
		Assert.True(Host.RunUntil(() => spark.transform.childCount == 1));
		Assert.True(Now - resumed >= 700);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StageFireRisesDriftsIsPutOutByIceAndResetsTheRunner()
	{
		// The fire's local height is what the test checks. It rises at speed 0.1 and starts
		// emitting at localPosition.y ≥ 1.8, then drifts past x = 1.15 while staying below 1.95.
		GameObject fire = Scene.Box("Pit/Fire", new Vector3(1, -0.2f, 0), Vector3.one);
		Scene.Make("Pit").transform.position = new Vector3(0, 0, 6);
		ParticleEmitter flame = Scene.Make<ParticleEmitter>("Pit/Fire/flame");
		CStageFire stage = fire.AddComponent<CStageFire>();
		stage.speed = 0.1f;
		Host.Frame();
		Assert.False(flame.emit);
		Assert.True(Host.RunUntil(() => fire.transform.localPosition.y >= 1.8f, 8000));
		Assert.True(flame.emit);
		Assert.True(Host.RunUntil(() => fire.transform.localPosition.x > 1.15f));
		Assert.True(fire.transform.localPosition.y < 1.95f);

		GameObject ice = Scene.Make("Drop_Ice");
		// An ice drop drops the fire to local y = -0.5 and stops the flame. The ice object itself
		// is destroyed by the next frame.
		Host.Send(fire, "OnTriggerEnter", ice.AddComponent<BoxCollider>());
		Assert.Equal(-0.5f, fire.transform.localPosition.y);
		Assert.False(flame.emit);
		Host.Frame();
		Assert.False(ice);

		// The runner touching the fire sets runner.reset.
		Host.Send(fire, "OnTriggerEnter", Body);
		Assert.True(runner.reset);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FallingBallDropsAfterActivexPushesTheRunnerBackAndResets()
	{
		GameObject ball = Thing("Ball", new Vector3(12, 8, 6));
		ball.rigidbody.useGravity = false;
		CSphere sphere = ball.AddComponent<CSphere>();
		// activex 10: with the runner at its default x = 0 the ball keeps gravity off. Moving the
		// runner to x = 10 turns gravity on.
		sphere.activex = 10;
		sphere.resetpos = new Vector3(12, 8, 6);
		Host.RunFrames(2);
		Assert.False(ball.rigidbody.useGravity);

		player.transform.position = new Vector3(10, 0, 6);
		Host.Frame();
		Assert.True(ball.rigidbody.useGravity);
		// The ball is placed just above the runner moving down, so the collision counts as a drop
		// on it. That pushes the runner from x = 10 to x = 7, three units toward lower x.
		ball.transform.position = new Vector3(11, 0.5f, 6);
		ball.rigidbody.velocity = Vector3.down;
		Host.Send(ball, "OnCollisionEnter", new Collision(player));
		Assert.Equal(7, player.transform.position.x, 3);

		// A reset frame puts the ball back at resetpos with gravity off and zero velocity.
		runner.reset = true;
		Host.Frame();
		Assert.Equal(new Vector3(12, 8, 6), ball.transform.position);
		Assert.False(ball.rigidbody.useGravity);
		Assert.Equal(Vector3.zero, ball.rigidbody.velocity);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CokeBombExplodesPushesBodiesHitsTheBossAndCountsFourEnemies()
	{
		using Online online = new Online();
		Stage();
		CMiddleBossHammer boss = Boss();
		CEnemyA2Controller[] enemies = Enumerable.Range(1, 4).Select(i => Charger("Charger" + i, new Vector3(30 + i, 0, 6))).ToArray();
		GameObject crate = Thing("Crate", new Vector3(3, 0, 6));
		CCokeScripts coke = Coke(new Vector3(2, 0, 6));
		// explosetimer 2: the blast shows 1950–3500 ms after the lighting collision. Before that,
		// trigger contact does not push the crate.
		coke.explosetimer = 2;
		Host.RunFrames(2);
		Host.Send(coke.gameObject, "OnTriggerStay", crate.GetComponent<Collider>());
		Assert.Equal(Vector3.zero, crate.rigidbody.velocity);

		Host.Send(coke.gameObject, "OnCollisionEnter", new Collision(crate));
		long lit = Now;
		Assert.True(Host.RunUntil(() => coke.transform.FindChild("Fx_CG_CokeBomb_ExplosionA01").gameObject.activeSelf));
		Assert.InRange(Now - lit, 1950, 3500);
		// Once exploded, the guide child is destroyed and the mesh hidden.
		Assert.False(coke.transform.FindChild("guide"));
		Assert.False(coke.transform.FindChild("mesh").gameObject.activeSelf);

		// The blast pushes the crate toward +x and puts Dizz on the boss.
		Host.Send(coke.gameObject, "OnTriggerStay", crate.GetComponent<Collider>());
		Assert.True(crate.rigidbody.velocity.x > 0);
		Host.Send(coke.gameObject, "OnTriggerStay", boss.GetComponent<Collider>());
		Assert.NotNull(boss.transform.FindChild("Dizz"));
		// Three hit chargers send nothing even after 300 ms. The fourth makes the request appear
		// exactly once.
		for (int i = 0; i < 3; i++) Host.Send(coke.gameObject, "OnTriggerStay", enemies[i].GetComponent<Collider>());
		Host.RunFor(300);
		Assert.Equal(0, online.Sent("req : achi : 0 : 20001052"));
		Host.Send(coke.gameObject, "OnTriggerStay", enemies[3].GetComponent<Collider>());
		Assert.True(Host.RunUntil(() => online.Sent("req : achi : 0 : 20001052") == 1));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BoostItemBoostsTheRunnerTwoSecondsAndOneMorePerPickupAndGoes()
	{
		GameObject item = Thing("Boost", new Vector3(1, 0, 6));
		item.AddComponent<AudioSource>();
		Scene.Make("Boost/trail");
		Scene.Make("Boost/guide");
		item.AddComponent<CBoosting>();
		// The copy is made before the first frame, so both items start from the same state.
		GameObject again = UnityEngine.Object.Instantiate(item) as GameObject;
		Host.Frame();

		// Worked value: boosttimer is set to about 2 s past the pickup in Now units. It falls
		// 1800–2000 ms ahead, and a second pickup pushes it to 2800–3000, one more second. The
		// fifth runner AudioSource plays, the take effect copy shows, and each item is destroyed
		// by the next frame.
		Host.Send(item, "OnCollisionEnter", new Collision(player));
		long picked = Now;
		Assert.True(runner.isboosting);
		Assert.InRange(runner.boosttimer - picked, 1800, 2000);
		Assert.True(player.GetComponents<AudioSource>()[4].isPlaying);
		Assert.True(player.transform.FindChild("Fx_CG_Itemtake(Clone)").gameObject.activeSelf);
		Host.Frame();
		Assert.False(item);

		Host.Send(again, "OnCollisionEnter", new Collision(player));
		Assert.InRange(runner.boosttimer - picked, 2800, 3000);
		Host.Frame();
		Assert.False(again);
		Assert.Empty(Host.Errors);
	}
}
