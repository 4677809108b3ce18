// Carriers: lifts, moving floors, elevators, platforms, cranes and magnets,
// built as their scripts look them up and run in the host loop with switch calls and contacts.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds one kind of carrier next to a runner whose controller is disabled. It drives
/// the carrier with Host frames, on/off switch calls with a colour, and contact messages sent by
/// hand, then checks positions and the runner's fields. xUnit makes a new instance for each test,
/// so the constructor runs before every test and Dispose after it.
/// </summary>
public class CarrierTests : IDisposable
{
	/// <summary>
	/// The player's controller. Tests read its position through At and its isstop, playerspeed,
	/// speed, gamedir and reset fields.
	/// </summary>
	readonly CCharacterController runner;

	public CarrierTests()
	{
		// Starts each test from Scene.Reset, so every test builds on a reset scene.
		Scene.Reset();
		// The runner as the carriers read it: tag, collider, body, clips and sounds. Its own run is
		// tested in RunnerTests, so its controller stays disabled and only holds the fields.
		GameObject player = Scene.Box("Player", new Vector3(0, 0, 6), Vector3.one);
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		Animation anim = player.AddComponent<Animation>();
		// The Player_Run clip is the one the lift test later expects to be enabled when the runner
		// is let go.
		foreach (string clip in new[] { "Idle", "Player_Run" }) anim.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		for (int i = 0; i < 4; i++) player.AddComponent<AudioSource>();
		runner = player.AddComponent<CCharacterController>();
		runner.enabled = false;
		// Both speeds start at 0.02, which differs from every value the carriers set: 0 while
		// held, 0.016 or 0.015 on release. That way each assert shows who set it; a release that
		// restores speed gives 0.02 back.
		runner.speed = runner.playerspeed = 0.02f;
	}

	/// <summary>
	/// Clears the host after every test.
	/// </summary>
	public void Dispose() { Host.Clear(); }

	Vector3 At { get { return runner.transform.position; } }

	/// <summary>
	/// Makes a unit box at the origin under the given path, tagged TriggerCheckPoint unless told
	/// otherwise, and returns its collider. Tests pass that collider as the other side of trigger
	/// messages.
	/// </summary>
	static Collider Mark(string path, string tag = "TriggerCheckPoint")
	{
		GameObject go = Scene.Box(path, Vector3.zero, Vector3.one);
		go.tag = tag;
		return go.GetComponent<Collider>();
	}

	/// <summary>
	/// Makes the carrier's object, places it, and adds sounds AudioSources (two unless told
	/// otherwise; the elevators take none) before T. The sources therefore already exist when T is
	/// added.
	/// </summary>
	static T Carrier<T>(string path, Vector3 place, int sounds = 2) where T : Component
	{
		GameObject go = Scene.Make(path);
		go.transform.position = place;
		for (int i = 0; i < sounds; i++) go.AddComponent<AudioSource>();
		return go.AddComponent<T>();
	}

	void Board(Component carrier, string contact = "OnCollisionStay")
	{
		// Sends a collision with the runner's object to the carrier, OnCollisionStay by default,
		// as if the runner stood on it.
		Host.Send(carrier.gameObject, contact, new Collision(runner.gameObject));
	}

	[Fact]
	public void C1_LiftCarriesTheRunnerUpToItsEndpointAndAnEmptyLiftTurnsWhileRepeatsLast()
	{
		// Starts at the origin heading to negative x at 0.01.
		CLiftScripts lift = Carrier<CLiftScripts>("Lift/Body", Vector3.zero);
		lift.direction = new Vector3(-1, 0, 0);
		lift.speed = 0.01f;
		// Both switch objects are looked up again at the end and must be inactive once the lift
		// reaches its endpoint.
		Scene.Make("Lift/Body/Switch");
		Scene.Make("Lift/Switch_UI");
		Host.Frame();

		// Boarding stops the runner at once (isstop, playerspeed 0), but the lift stays at x 0
		// until it is switched on with Blue.
		Board(lift);
		Host.RunFrames(3);
		Assert.True(runner.isstop);
		Assert.Equal(0f, runner.playerspeed);
		Assert.Equal(0f, lift.transform.position.x);
		lift.on("Blue");
		// The lift moves left and the runner's x follows it to three decimals.
		Assert.True(Host.RunUntil(() => lift.transform.position.x < -1));
		Assert.Equal(lift.transform.position.x, At.x, 3);
		// An up checkpoint makes the lift climb more than one unit.
		Host.Send(lift.gameObject, "OnTriggerEnter", Mark("Lift/up"));
		float y = lift.transform.position.y;
		Assert.True(Host.RunUntil(() => lift.transform.position.y > y + 1));
		// The endpoint switches the lift off and lets the runner go at 0.016 with its run clip
		// playing. Two frames are run first.
		Host.Send(lift.gameObject, "OnTriggerEnter", Mark("Lift/endpoint"));
		Host.RunFrames(2);
		Assert.False(lift.isOn());
		Assert.False(runner.isstop);
		Assert.Equal(0.016f, runner.playerspeed);
		Assert.True(runner.animation["Player_Run"].enabled);
		// Scene.Make is called again on the same path to read the switch's state.
		Assert.False(Scene.Make("Lift/Switch_UI").activeSelf);
		Assert.False(Scene.Make("Lift/Body/Switch").activeSelf);

		// A second lift at x 20 with isauto set moves right by itself without being switched on,
		// and has two repeats.
		CLiftScripts empty = Carrier<CLiftScripts>("Empty/Body", new Vector3(20, 0, 0));
		empty.direction = new Vector3(1, 0, 0);
		empty.speed = 0.01f;
		empty.isauto = true;
		empty.waittime = 0.3f;
		empty.repeatcount = 2;
		Assert.True(Host.RunUntil(() => empty.transform.position.x > 21));
		// It pauses inside the checkpoint, which sends OnTriggerStay each physics step; the turn counts once.
		Collider right = Mark("Empty/right"), left = Mark("Empty/left");
		float x = empty.transform.position.x;
		Host.Contacts = () => { if (Math.Abs(empty.transform.position.x - x) < 0.3f) Host.Send(empty.gameObject, "OnTriggerStay", right); };
		Host.Send(empty.gameObject, "OnTriggerEnter", right);
		Assert.True(Host.RunUntil(() => empty.transform.position.x < x - 1));
		// Clearing Contacts stops the repeated stay messages.
		Host.Contacts = null;
		// The left checkpoint turns it back to the right. With both repeats used (right, then
		// left), the third checkpoint switches it off at once.
		Host.Send(empty.gameObject, "OnTriggerEnter", left);
		x = empty.transform.position.x;
		Assert.True(Host.RunUntil(() => empty.transform.position.x > x + 1));
		Host.Send(empty.gameObject, "OnTriggerEnter", right);
		Assert.False(empty.isOn());
		// No errors were logged by the host during the run.
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void C1_MoveFloorCarriesTheRunnerTurnsOnYellowAndSendsRunnerAndChasterBackAtTheEnd()
	{
		// The Chaster's own start needs the stage's navigation marker and end point.
		Scene.Make("UI/other/active");
		// CDisplayNavy is set inactive as soon as it is made. The end point is placed at x -100.
		Scene.Make("UI/other/deactive");
		Scene.Make<CDisplayNavy>("UI/other").gameObject.SetActive(false);
		Scene.Make<CGameEndPoint>("End").transform.position = new Vector3(-100, 0, 0);
		// The Chaster gets a Rigidbody and Fly and Attack clips, each one second long.
		CChaserScripts chaster = Scene.Make<CChaserScripts>("Chaster");
		chaster.gameObject.AddComponent<Rigidbody>();
		Animation fly = chaster.gameObject.AddComponent<Animation>();
		foreach (string clip in new[] { "Fly", "Attack" }) fly.AddClip(new AnimationClip { name = clip, length = 1f }, clip);

		CMoveFloor floor = Carrier<CMoveFloor>("Floor/Body", Vector3.zero);
		// Moves upward at 0.002.
		floor.direction = new Vector3(0, 1, 0);
		floor.speed = 0.002f;
		Scene.Make("Floor/Body/Switch");
		Scene.Make("Floor/Switch_UI");
		Host.Frame();

		// No frame runs between boarding and the check, so the contact handler stops the runner on
		// the spot.
		Board(floor);
		Assert.True(runner.isstop);
		floor.on("Blue");
		// Floor and runner each read the clock for their step, so they part by a few milliseconds' worth.
		Assert.True(Host.RunUntil(() => floor.transform.position.y > 1));
		// The runner's height stays within 0.3 of the floor's.
		Assert.InRange(At.y - floor.transform.position.y, -0.3f, 0.3f);
		// Yellow turns the floor back down; it must fall more than one unit below where it turned.
		floor.on("Yellow");
		float y = floor.transform.position.y;
		Assert.True(Host.RunUntil(() => floor.transform.position.y < y - 1));
		Assert.InRange(At.y - floor.transform.position.y, -0.3f, 0.3f);
		// The endpoint switches the floor off and frees the runner at 0.016. It also sets the
		// runner's gamedir and the Chaster's dir to -1.
		Host.Send(floor.gameObject, "OnTriggerEnter", Mark("Floor/endpoint"));
		Host.Frame();
		Assert.False(floor.isOn());
		Assert.False(runner.isstop);
		Assert.Equal(0.016f, runner.playerspeed);
		Assert.Equal(-1, runner.gamedir);
		Assert.Equal(-1, chaster.dir);
		Assert.False(Scene.Make("Floor/Switch_UI").activeSelf);

		// An empty floor turns at a checkpoint while its repeatcount lasts (repeatc was never set).
		CMoveFloor empty = Carrier<CMoveFloor>("Empty/Body", new Vector3(20, 0, 0));
		empty.direction = new Vector3(0, 1, 0);
		empty.speed = 0.002f;
		// No wait at checkpoints. The floor runs by itself for a while before Blue switches it on.
		empty.waittime = 0;
		Host.RunFor(150);
		empty.on("Blue");
		// A down checkpoint sends it below -1; the up checkpoint then switches it off.
		Host.Send(empty.gameObject, "OnTriggerEnter", Mark("Empty/down"));
		Assert.True(Host.RunUntil(() => empty.transform.position.y < -1));
		Host.Send(empty.gameObject, "OnTriggerEnter", Mark("Empty/up"));
		Assert.False(empty.isOn());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void C2_ElevatorCarriesTheRunnerToTargetspotShuttlesPausesAndResets()
	{
		// The panel's state is set to 1 after the first frame; carrying the runner must change it.
		UISwitch panel = Scene.Make<UISwitch>("UI_Switch");
		CAutoMovingElevator lift = Carrier<CAutoMovingElevator>("Elevator", Vector3.zero, 0);
		// Direction 1 with targetspot -1: the elevator is expected to stop near x -1, rounded to
		// whole units, and to hide its Light when done.
		lift.direction = 1;
		lift.speed = 2;
		lift.targetspot = -1;
		GameObject light = Scene.Make("Elevator/Light");
		Host.Frame();
		panel.state = 1;

		Board(lift);
		Assert.True(Host.RunUntil(() => !light.activeSelf));
		Assert.Equal(-1f, lift.transform.position.x, 0);
		// The runner's x matches the elevator's to three decimals. It is let go at 0.015 and not
		// stopped.
		Assert.Equal(lift.transform.position.x, At.x, 3);
		Assert.False(runner.isstop);
		Assert.Equal(0.015f, runner.playerspeed);
		Assert.NotEqual(1, panel.state);

		// One frame with reset set puts the elevator back at zero and shows the Light again. The
		// flag is cleared afterwards so later frames run normally.
		runner.reset = true;
		Host.Frame();
		Assert.Equal(Vector3.zero, lift.transform.position);
		Assert.True(light.activeSelf);
		runner.reset = false;

		// An auto elevator shuttles: off to the left, back at a wall; its on/off trigger pauses it.
		CAutoMovingElevator shuttle = Carrier<CAutoMovingElevator>("Shuttle", new Vector3(20, 0, 0), 0);
		// The shuttle moves by itself at speed 2. Its on/off child needs a MeshRenderer and gets a
		// triggercount of 1.
		shuttle.isAutoMoving = true;
		shuttle.speed = 2;
		CAuto_ElevatorOnOff onoff = Carrier<CAuto_ElevatorOnOff>("Shuttle/OnOff", Vector3.zero, 0);
		onoff.gameObject.AddComponent<MeshRenderer>();
		onoff.triggercount = 1;
		// The shuttle first heads left, below x 19.5.
		Assert.True(Host.RunUntil(() => shuttle.transform.position.x < 19.5f));
		// A collision with an object tagged BackgoundBox turns it to the right, past where it hit
		// by more than 0.3.
		Scene.Make("Wall").tag = "BackgoundBox";
		Host.Send(shuttle.gameObject, "OnCollisionEnter", new Collision(Scene.Make("Wall")));
		float x = shuttle.transform.position.x;
		Assert.True(Host.RunUntil(() => shuttle.transform.position.x > x + 0.3f));
		// The runner entering the on/off trigger pauses the shuttle: its x is exactly unchanged
		// after five frames. A second entry starts it again.
		Host.Send(onoff.gameObject, "OnTriggerEnter", runner.collider);
		x = shuttle.transform.position.x;
		Host.RunFrames(5);
		Assert.Equal(x, shuttle.transform.position.x);
		Host.Send(onoff.gameObject, "OnTriggerEnter", runner.collider);
		Assert.True(Host.RunUntil(() => shuttle.transform.position.x > x + 0.3f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void C3_PlatformsMoveAsTheirCodeSays()
	{
		// With maxy 1 the elevator rises past 0.95 and comes back below 0.05, with no switch.
		CElevator elevator = Scene.Make<CElevator>("Elevator");
		elevator.maxy = 1;
		CTriggerUpDown updown = Scene.Make<CTriggerUpDown>("UpDown");
		updown.direction = Vector3.up;
		updown.speed = 10;
		updown.waittime = 0;
		// The mover runs with no switch. By the time the elevator has come back down it is
		// expected past x -0.1.
		CDirMoveControllers mover = Scene.Make<CDirMoveControllers>("Mover");
		mover.dir = Vector3.right;
		// The plate moves between start at local x 5 and end at local x 2. It goes below 2.5, then
		// back to exactly 5.
		Scene.Make("Touch/start").transform.localPosition = new Vector3(5, 0, 0);
		Scene.Make("Touch/end").transform.localPosition = new Vector3(2, 0, 0);
		CMoveTouchControll touch = Scene.Make<CMoveTouchControll>("Touch/Plate");
		touch.speed = 0.5f;
		touch.waittime = 0.2f;
		Host.Frame();

		Assert.True(Host.RunUntil(() => elevator.transform.position.y > 0.95f));
		Assert.True(Host.RunUntil(() => elevator.transform.position.y < 0.05f));
		Assert.True(mover.transform.position.x < -0.1f);
		Assert.True(Host.RunUntil(() => touch.transform.localPosition.x < 2.5f));
		Assert.True(Host.RunUntil(() => touch.transform.localPosition.x == 5f));
		// A slow frame's step past the end point still ends the run there.
		touch.speed = 2;
		// Sleeping makes the next frame's step long. At speed 2 one frame carries the plate below
		// 1.5, past the end at 2, and it must still return to exactly 5.
		System.Threading.Thread.Sleep(300);
		Host.Frame();
		Assert.True(touch.transform.localPosition.x < 1.5f);
		Assert.True(Host.RunUntil(() => touch.transform.localPosition.x == 5f, 2000));

		// Before Blue the platform has not moved. Speed 10 with no wait lifts it past 0.5.
		Assert.Equal(0f, updown.transform.position.y);
		updown.on("Blue");
		Assert.True(Host.RunUntil(() => updown.transform.position.y > 0.5f));
		// Off switches it off and holds it where it was for the next five frames.
		updown.off("Blue");
		float y = updown.transform.position.y;
		Host.RunFrames(5);
		Assert.False(updown.isOn());
		Assert.Equal(y, updown.transform.position.y);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Puts an Animation on root/Body with the CraneDown, CraneUp and CraneUprelease clips, each
	/// one second long, and returns that body.
	/// </summary>
	GameObject Claw(string root)
	{
		Animation anim = Scene.Make<Animation>(root + "/Body");
		foreach (string clip in new[] { "CraneDown", "CraneUp", "CraneUprelease" }) anim.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		return anim.gameObject;
	}

	[Fact]
	public void C4_ClawCraneGrabsWithBothJawsCarriesAndReleasesTheRunner()
	{
		GameObject body = Claw("Crane");
		// The body starts at (0, 5, 6) with two sound sources, heading right at 0.002.
		body.transform.position = new Vector3(0, 5, 6);
		for (int i = 0; i < 2; i++) body.AddComponent<AudioSource>();
		CCraneScripts crane = body.AddComponent<CCraneScripts>();
		crane.direction = Vector3.right;
		crane.speed = 0.002f;
		// The claw is Dummy02 and the jaws are its JawL and JawR children; all three carry
		// CCraneTrigger.
		CCraneTrigger claw = Scene.Make<CCraneTrigger>("Crane/Body/Dummy01/Bone_Wire/Dummy02");
		CCraneTrigger[] jaws = { Scene.Make<CCraneTrigger>("Crane/Body/Dummy01/Bone_Wire/Dummy02/JawL"), Scene.Make<CCraneTrigger>("Crane/Body/Dummy01/Bone_Wire/Dummy02/JawR") };
		Collider endpoint = Mark("Crane/endpoint");
		Host.Frame();
		// After the first frame the endpoint checkpoint is inactive; it must be active again once
		// the runner is picked up.
		Assert.False(endpoint.gameObject.activeSelf);

		// Blue starts CraneDown at once.
		crane.on("Blue");
		Assert.True(body.animation["CraneDown"].enabled);
		// One jaw touching the runner is not enough to pick it up, even after a frame; the second
		// jaw is needed.
		Host.Send(jaws[0].gameObject, "OnTriggerEnter", runner.collider);
		Host.Frame();
		Assert.False(crane.ispick);
		Host.Send(jaws[1].gameObject, "OnTriggerEnter", runner.collider);
		Assert.True(Host.RunUntil(() => crane.ispick));
		// The held runner is stopped and hangs at the claw's x, 1.7 below the claw, to three
		// decimals.
		Assert.True(runner.isstop);
		Assert.Equal(0f, runner.playerspeed);
		Assert.Equal(claw.transform.position.x, At.x);
		Assert.Equal(claw.transform.position.y - 1.7f, At.y, 3);
		Host.Frame();
		Assert.True(endpoint.gameObject.activeSelf);

		// Yellow carries the runner left past x -1, its x kept on the claw's to one decimal.
		crane.on("Yellow");
		Assert.True(Host.RunUntil(() => At.x < -1));
		Assert.Equal(claw.transform.position.x, At.x, 1);
		// The endpoint drops the runner: speed is restored from runner.speed, the jaw's target is
		// cleared and the endpoint is hidden again.
		Host.Send(body, "OnTriggerEnter", endpoint);
		Host.Frame();
		Assert.False(crane.ispick);
		Assert.False(runner.isstop);
		Assert.Equal(runner.speed, runner.playerspeed);
		Assert.Null(jaws[0].target);
		Assert.False(endpoint.gameObject.activeSelf);

		// The next Blue lets go of what the crane holds.
		crane.on("Blue");
		// Both jaws grab the runner again. Off then lets go with no frame in between.
		foreach (CCraneTrigger jaw in jaws) Host.Send(jaw.gameObject, "OnTriggerEnter", runner.collider);
		Assert.True(Host.RunUntil(() => runner.isstop));
		crane.off("Blue");
		Assert.False(crane.ispick);
		Assert.False(runner.isstop);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void C5_WireCraneRunsItsWireWhileRepeatsRemainAndResetsWithTheRunner()
	{
		// The crane gets one repeat. Switch_UI sits under Body, and the wire bone carries
		// CVibeWire and CHitPresentsTrigger.
		CTiggerCrane crane = Scene.Make<CTiggerCrane>("WireCrane/Body/Dummy01");
		crane.repeatcount = 1;
		GameObject switchui = Scene.Make("WireCrane/Body/Switch_UI");
		CVibeWire wire = Scene.Make<CVibeWire>("WireCrane/Body/Dummy01/Bone_Wire");
		CHitPresentsTrigger hit = wire.gameObject.AddComponent<CHitPresentsTrigger>();
		// The present is a box held still: kinematic with no gravity.
		Rigidbody present = Scene.Box("Present", Vector3.zero, Vector3.one).AddComponent<Rigidbody>();
		present.isKinematic = true;
		present.useGravity = false;
		Host.RunFrames(2);

		// The runner reaching the crane's trigger point (its contact message, called straight since its
		// controller is held disabled) arms the wire, which then knocks bodies loose.
		Host.Call(runner, "OnTriggerEnter", Mark("WireCrane/CraneTriggerPoint", "Untagged"));
		Assert.True(hit.isactive);
		// Blue arms the wire, which swings until its up vector leans more than 0.3 along x.
		crane.on("Blue");
		Assert.True(wire.isactive);
		Assert.True(Host.RunUntil(() => Math.Abs(wire.transform.up.x) > 0.3f));
		// The swinging wire touching the present frees it: no longer kinematic, and gravity on.
		Host.Send(wire.gameObject, "OnTriggerEnter", present.collider);
		Assert.False(present.isKinematic);
		Assert.True(present.useGravity);
		// The wire stops by itself, uses up the repeat (count 0) and ends upright.
		Assert.True(Host.RunUntil(() => !wire.isactive));
		Assert.Equal(0, crane.getrepeatcount());
		Assert.Equal(1f, wire.transform.up.y, 3);
		Host.RunFor(1100);
		// With no repeats left, Blue does not arm the wire.
		crane.on("Blue");
		Assert.False(wire.isactive);

		// One frame with reset set restores the repeat count to 1, hides Switch_UI and disarms the
		// hit trigger.
		runner.reset = true;
		Host.Frame();
		Assert.Equal(1, crane.getrepeatcount());
		Assert.False(switchui.activeSelf);
		Assert.False(hit.isactive);
		runner.reset = false;
		Host.Frame();
		// After reset is cleared, Blue arms the wire again, and the wire is inactive after off.
		crane.on("Blue");
		Assert.True(wire.isactive);
		Host.RunFor(1100);
		crane.off("Blue");
		Assert.False(wire.isactive);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void C6_MagneticCranePicksBodiesUpToMaxmassCarriesAndDropsThem()
	{
		CMagneticTrigger magnet = Scene.Make<CMagneticTrigger>("Magnet/Body");
		// The magnet sits at (0, 6, 6) heading right at 0.002 and holds at most mass 5. The heavy
		// body weighs 10; the box weighs 2 and starts one unit left of the magnet.
		magnet.transform.position = new Vector3(0, 6, 6);
		magnet.direction = Vector3.right;
		magnet.speed = 0.002f;
		magnet.maxmass = 5;
		Collider endpoint = Mark("Magnet/endpoint");
		Rigidbody heavy = Scene.Box("Heavy", new Vector3(1, 0, 6), Vector3.one).AddComponent<Rigidbody>();
		heavy.mass = 10;
		Rigidbody box = Scene.Box("Box", new Vector3(-1, -1, 6), Vector3.one).AddComponent<Rigidbody>();
		box.mass = 2;
		Host.Frame();

		// Before the magnet is switched on, a stay contact does not grab the box.
		Host.Send(magnet.gameObject, "OnTriggerStay", box.collider);
		Assert.False(box.isKinematic);
		magnet.on("Blue");
		// Switched on, stay contacts grab the box (made kinematic) and stop the runner.
		Host.Send(magnet.gameObject, "OnTriggerStay", box.collider);
		Host.Send(magnet.gameObject, "OnTriggerStay", runner.collider);
		Assert.True(box.isKinematic);
		Assert.True(runner.isstop);
		Assert.True(Host.RunUntil(() => magnet.ispick));
		Host.Frame();
		// Once picked, a frame places the box at 6 - 4.7 = 1.3 below the magnet's height of 6,
		// keeping its own x and z. The runner hangs at 6 - 5.7 = 0.3.
		Assert.Equal(new Vector3(-1, 6 - 4.7f, 6), box.transform.position);
		Assert.Equal(6 - 5.7f, At.y, 3);
		Assert.True(endpoint.gameObject.activeSelf);

		// Yellow carries the load left. The box keeps roughly its starting offset of -1 from the
		// magnet's x, within 0.3.
		magnet.on("Yellow");
		Assert.True(Host.RunUntil(() => magnet.transform.position.x < -1));
		Assert.InRange(box.transform.position.x - magnet.transform.position.x, -1.3f, -0.7f);
		// The endpoint switches the magnet off, drops the box and frees the runner at
		// runner.speed.
		Host.Send(magnet.gameObject, "OnTriggerEnter", endpoint);
		Assert.False(magnet.isOn());
		Assert.False(box.isKinematic);
		Assert.False(runner.isstop);
		Assert.Equal(runner.speed, runner.playerspeed);

		// Past maxmass, or on off, everything held drops.
		magnet.on("Blue");
		Host.Send(magnet.gameObject, "OnTriggerStay", box.collider);
		Assert.True(box.isKinematic);
		// The heavy body's 10, alone or with the box's 2, is over maxmass 5, so both bodies are
		// left non-kinematic.
		Host.Send(magnet.gameObject, "OnTriggerStay", heavy.collider);
		Assert.False(box.isKinematic);
		Assert.False(heavy.isKinematic);
		magnet.on("Blue");
		Host.Send(magnet.gameObject, "OnTriggerStay", box.collider);
		// Off drops the box and leaves the magnet switched off.
		magnet.off("Blue");
		Assert.False(box.isKinematic);
		Assert.False(magnet.isOn());

		// A body that dies while the magnet lifts it leaves the hold.
		magnet.on("Blue");
		// A body two units below the magnet is grabbed, and is destroyed after one frame.
		Rigidbody low = Scene.Box("Low", new Vector3(0, -2, 6), Vector3.one).AddComponent<Rigidbody>();
		Host.Send(magnet.gameObject, "OnTriggerStay", low.collider);
		Host.Frame();
		UnityEngine.Object.Destroy(low.gameObject);
		// RunUntil gives false when the limit passes, so the magnet never reaches ispick, and it
		// ends switched off.
		Assert.False(Host.RunUntil(() => magnet.ispick, 1000));
		Assert.False(magnet.isOn());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void C7_MagnetCatchesLiftsAndCarriesTheRunnerAndTheCraneLiftsIt()
	{
		CMagnet magnet = Scene.Make<CMagnet>("Magnet");
		magnet.transform.position = new Vector3(0, 6, 6);
		// Its start point is kept in originpos for the reset check. No switch is used: it moves,
		// catches and carries the runner by itself.
		magnet.originpos = magnet.transform.position;
		magnet.direction = 1;
		magnet.speed = 5;
		magnet.targetspot = -1;
		// The wait ends when the runner is let go at 0.015. It is then free, with gravity on, near
		// x -1 under the magnet's x, and between 2.8 and 3.1 high.
		Assert.True(Host.RunUntil(() => runner.playerspeed == 0.015f));
		Assert.False(runner.isstop);
		Assert.True(runner.rigidbody.useGravity);
		Assert.Equal(-1f, At.x, 0);
		Assert.InRange(At.y, 2.8f, 3.1f);
		Assert.Equal(magnet.transform.position.x, At.x, 3);
		// One reset frame returns the magnet to originpos. The magnet is then set inactive before
		// the crane part.
		runner.reset = true;
		Host.Frame();
		Assert.Equal(magnet.originpos, magnet.transform.position);
		runner.reset = false;
		magnet.gameObject.SetActive(false);

		CCrane crane = Scene.Make<CCrane>("Crane");
		// The crane starts at height 7 over the runner, with its target one unit to the left.
		crane.transform.position = new Vector3(At.x, 7, 6);
		crane.targetspot = At.x - 1;
		float x = At.x;
		// While the crane moves left, the runner is lifted to about 4 but keeps its x and a
		// playerspeed of 0.
		Assert.True(Host.RunUntil(() => crane.transform.position.x < x - 0.9f));
		Assert.Equal(4f, At.y, 1);
		Assert.Equal(x, At.x);
		Assert.Equal(0f, runner.playerspeed);
		// Three more frames leave the crane within 0.1 right of its target, not past it.
		Host.RunFrames(3);
		Assert.InRange(crane.transform.position.x - (x - 1), 0, 0.1f);
		Assert.Empty(Host.Errors);
	}
}
