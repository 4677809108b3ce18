/*
 * Exercises the game's switch, trigger, remote and light components in a scripted scene. Each test
 * builds objects by path through Scene, drives frames and physics messages through Host, and
 * asserts on recorded calls, active flags, transforms and an empty Host.Errors. Gadget and Robot
 * subclass the body types and log every on/off colour, so a test can compare the exact sequence it
 * caused. The constructor builds a shared UI camera at z -10 and a tagged player whose capsule
 * collider is passed as the other collider in sent trigger messages, and Dispose clears Host after
 * each test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SwitchTests : IDisposable
{
	/// <summary>A gadget's Body: records the colours its switch sends.</summary>
	public class Gadget : CTriggerConstruct
	{
		/// <summary>
		/// Entries read "on " or "off " plus the colour, in arrival order, so an assertion checks
		/// the whole sequence, repeats and toggles included.
		/// </summary>
		public List<string> calls = new List<string>();
		/// <summary>
		/// Set by on and cleared by off, so isOn reports whichever of the two was called last.
		/// </summary>
		bool ison;
		public override void on(string s) { ison = true; calls.Add("on " + s); }
		public override void off(string s) { ison = false; calls.Add("off " + s); }
		public override bool isOn() { return ison; }
	}

	/// <summary>A robot's Body: records the colours its remote sends.</summary>
	public class Robot : CTriggerRobot
	{
		public List<string> calls = new List<string>();
		public override void on(string s) { calls.Add("on " + s); }
		public override void off(string s) { calls.Add("off " + s); }
		/// <summary>
		/// Always reports off, whatever the robot has been sent.
		/// </summary>
		public override bool isOn() { return false; }
	}

	readonly Camera uicam;
	readonly CCharacterController player;
	/// <summary>
	/// The player's own collider, sent as the entering or staying collider in every trigger message
	/// that stands for the runner.
	/// </summary>
	readonly Collider runner;

	public SwitchTests()
	{
		Scene.Reset();
		uicam = Scene.Camera("Uicam", new Vector3(0, 0, -10));
		GameObject p = Scene.Make("Player");
		p.tag = "Player";
		runner = p.AddComponent<CapsuleCollider>();
		player = p.AddComponent<CCharacterController>();
		player.enabled = false; // the runner stands here; only its flags are read
	}

	/// <summary>
	/// xUnit makes a new instance per test and disposes it afterwards, so Host is cleared after
	/// every test.
	/// </summary>
	public void Dispose() { Host.Clear(); }

	/// <summary>
	/// Creates T on a child named Body under root, e.g. Body&lt;Gadget&gt;("Gadget") makes
	/// "Gadget/Body".
	/// </summary>
	static T Body<T>(string root) where T : Component { return Scene.Make<T>(root + "/Body"); }

	/// <summary>
	/// Unit cube at (x, y, 0); these boxes are the targets Scene.Tap hits through uicam.
	/// </summary>
	static GameObject Box(string path, float x, float y = 0) { return Scene.Box(path, new Vector3(x, y, 0), Vector3.one); }

	[Fact]
	public void W1_ColourTapsToggleTheBodyAndCountDownToHiding()
	{
		Scene.Camera("Main Camera", new Vector3(0, 0, -20), "MainCamera").gameObject.AddComponent<CMainOpenScene>().enabled = false;
		Scene.Make("Main Camera/Fade");
		GameObject ui = Scene.Make("UI");
		for (int i = 0; i < 4; i++) ui.AddComponent<AudioSource>();
		Scene.Make<CShowSwitchCount>("blank");
		Scene.Make<CImageNumber>("blank/count");
		Renderer units = Scene.Make<MeshRenderer>("blank/count/0");
		GameObject tens = Scene.Make<MeshRenderer>("blank/count/1").gameObject;
		Gadget body = Body<Gadget>("Gadget");
		// usecount 3 is spent one tap at a time: after Blue, Blue, Yellow the Switch_UI object is
		// inactive.
		Scene.Make<CTriggerSwitch>("Gadget/Switch_UI").usecount = 3;
		GameObject blue = Box("Gadget/Switch_UI/Blue", -3), yellow = Box("Gadget/Switch_UI/Yellow", 3);
		Host.Frame();
		// The units digit's offset follows the remaining uses: 0.3 with 3 left, 0.2 after one tap,
		// 0 after three; the tens digit stays hidden.
		Assert.Equal(0.3f, units.material.mainTextureOffset.x, 3);

		Scene.Tap(uicam, blue);
		Assert.Equal(new[] { "on Blue" }, body.calls);
		Assert.Equal(0.2f, units.material.mainTextureOffset.x, 3);
		Assert.False(tens.activeSelf);
		// A second tap on the same colour sends off for it, and a different colour then sends on
		// for that colour.
		Scene.Tap(uicam, blue);
		Scene.Tap(uicam, yellow);
		Assert.Equal(new[] { "on Blue", "off Blue", "on Yellow" }, body.calls);
		Assert.Equal(0f, units.material.mainTextureOffset.x, 3);
		Assert.False(Scene.Make("Gadget/Switch_UI").activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void W2_SwitchUiShownWhileTheRunnerIsNear()
	{
		// Each trigger shares a root with the Switch_UI it shows: A and C use an Area trigger,
		// while B's trigger carries the Blue button's name.
		GameObject ui = Scene.Make("A/Switch_UI"), blue = Scene.Make("B/Switch_UI/Blue"), near = Scene.Make("C/Switch_UI");
		GameObject a = Scene.Make<CSwitchControllTrigger>("A/Area").gameObject, b = Scene.Make<ACSwitchControllTrigger>("B/Blue").gameObject;
		GameObject c = Scene.Make<CSwitchTriggeroutBody>("C/Area").gameObject;
		// Both start hidden, so only the enter messages can make them active.
		ui.SetActive(false);
		blue.SetActive(false);
		Host.Frame();
		Host.Send(a, "OnTriggerEnter", runner);
		Host.Send(b, "OnTriggerEnter", runner);
		Assert.True(ui.activeSelf && blue.activeSelf);
		Host.Send(a, "OnTriggerExit", runner);
		Host.Send(b, "OnTriggerExit", runner);
		Assert.False(ui.activeSelf || blue.activeSelf);

		Assert.False(near.activeSelf);
		// Host calls Contacts during each Frame, delivering a stay while it is set; one frame
		// without it hides C's UI again.
		Host.Contacts = () => Host.Send(c, "OnTriggerStay", runner);
		Host.Frame();
		Assert.True(near.activeSelf);
		Host.Contacts = null;
		Host.Frame();
		Assert.False(near.activeSelf);
	}

	[Fact]
	public void W3_SpringActiveAndPushTriggersSendToTheBodies()
	{
		Gadget spring = Body<Gadget>("Spring");
		CSpringSwitch plate = Scene.Make<CSpringSwitch>("Spring/Base/Plate");
		// min_mass 2 matches the crate's mass, and the crate's contact releases the plate:
		// kinematic off, gravity on.
		plate.min_mass = 2;
		plate.switchcolor = "Red";
		Rigidbody sink = plate.gameObject.AddComponent<Rigidbody>();
		// The plate starts kinematic without gravity, so the frames before contact show it still
		// held.
		sink.isKinematic = true;
		sink.useGravity = false;
		Scene.Make<Rigidbody>("Crate").mass = 2;
		Collider crate = Scene.Make<BoxCollider>("Crate/Side"), end = Scene.Make<BoxCollider>("Spring/activity_trigger");
		Gadget active = Body<Gadget>("Act");
		CActiveTrigger trigger = Scene.Make<CActiveTrigger>("Act/Trigger");
		GameObject dummy = Scene.Make("Act/Trigger/Lamp/Dummy"), lit = Scene.Make("Act/Trigger/Lamp/Active");
		lit.SetActive(false);
		Gadget gate = Body<Gadget>("PushGate");
		GameObject push = Scene.Make<CPushGateTrigger>("PushGate/Trigger").gameObject;
		GameObject hidden = Scene.Make("Reveal/Body"), reveal = Scene.Make<CEnableActiveTrigger>("Reveal/Trigger").gameObject;
		hidden.SetActive(false);
		Host.Frame();

		Host.Frame();
		Assert.True(sink.isKinematic);
		Host.Contacts = () => Host.Send(plate.gameObject, "OnTriggerStay", crate);
		Host.Frame();
		Assert.False(sink.isKinematic);
		Assert.True(sink.useGravity);
		// Touching Spring/activity_trigger sends switchcolor Red to the Spring body once and
		// disables that collider.
		Host.Send(plate.gameObject, "OnTriggerStay", end);
		Assert.Equal(new[] { "on Red" }, spring.calls);
		Assert.False(end.enabled);
		// Held down while the crate stays on it; it rises once the crate is gone.
		float y = plate.transform.position.y;
		// Three frames with the crate still touching leave the plate kinematic at the same height;
		// dropping the contact lets it rise.
		Host.RunFrames(3);
		Assert.True(sink.isKinematic);
		Assert.Equal(y, plate.transform.position.y);
		Host.Contacts = null;
		Host.Frame();
		Assert.True(plate.transform.position.y > y);

		// Two enters still give one on call, and the lamp swaps Dummy for Active; the test never
		// sets the colour Blue.
		Host.Send(trigger.gameObject, "OnTriggerEnter", runner);
		Host.Send(trigger.gameObject, "OnTriggerEnter", runner);
		Assert.False(dummy.activeSelf);
		Assert.True(lit.activeSelf);
		Assert.Equal(new[] { "on Blue" }, active.calls);

		// The push trigger reacts to a collider named Push_Point staying in it.
		Host.Send(push, "OnTriggerStay", Scene.Make<BoxCollider>("Push_Point"));
		Assert.Equal(new[] { "on Blue" }, gate.calls);

		// The first enter shows the hidden body; once hidden again, a second enter leaves it
		// hidden.
		Host.Send(reveal, "OnTriggerEnter", runner);
		Assert.True(hidden.activeSelf);
		hidden.SetActive(false);
		Host.Send(reveal, "OnTriggerEnter", runner);
		Assert.False(hidden.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void W4_UiSwitchRunsTheHandedOverSwitchesButtons()
	{
		GameObject panel = Scene.Make<UISwitch>("UI_Switch").gameObject;
		// Left, Stop and Right sit at x -3, 0 and 3 and are all hidden after the first frame.
		GameObject[] buttons = { Box("UI_Switch/Left", -3), Box("UI_Switch/Stop", 0), Box("UI_Switch/Right", 3) };
		Scene.Make<MeshFilter>("Belt");
		CConveyer belt = Scene.Make<CConveyer>("Belt");
		GameObject beltswitch = Scene.Make<CBeltSwitchScript>("Belt/Switch").gameObject;
		foreach (string child in new[] { "1", "2", "3" }) Scene.Make("Belt/Switch/" + child);
		CGateControll gate = Scene.Make<CGateControll>("Door/gate");
		GameObject door = Scene.Make<CDoorScripts>("Door/Switch").gameObject;
		Scene.Make("Door/Switch/1").SetActive(false);
		Scene.Make("Door/Switch/2");
		Host.Frame();
		Assert.False(buttons[0].activeSelf);

		UISwitch ui = panel.GetComponent<UISwitch>();
		// The runner hands the switch over; buttons 1, 3, 2 then steer -1, 1, 0.
		void Steers(GameObject handed, string contact, Func<int> direction)
		{
			// state 1 and switchobject record which switch the panel now drives, so the same three
			// buttons serve the belt and the elevator.
			Host.Send(handed, contact, runner);
			Assert.Equal(1, ui.state);
			Assert.Equal(handed, ui.switchobject);
			Assert.True(Array.TrueForAll(buttons, b => b.activeSelf));
			Scene.Tap(uicam, buttons[0]);
			Assert.Equal(-1, direction());
			Scene.Tap(uicam, buttons[2]);
			Assert.Equal(1, direction());
			Scene.Tap(uicam, buttons[1]);
			Assert.Equal(0, direction());
		}
		Steers(beltswitch, "OnTriggerEnter", () => belt.direction);

		// The door switch leaves Left hidden; tapping Stop opens the gate to local z 4.17 and
		// hides the switch, and the next frame resets state to 0 and hides the buttons.
		Host.Send(door, "OnTriggerEnter", runner);
		Assert.False(buttons[0].activeSelf);
		Scene.Tap(uicam, buttons[1]);
		Assert.True(gate.isOpened);
		Assert.Equal(4.17f, gate.transform.localPosition.z, 3);
		Assert.False(door.activeSelf);
		Host.Frame();
		Assert.Equal(0, ui.state);
		Assert.False(buttons[1].activeSelf);

		CAutoMovingElevator lift = Scene.Make<CAutoMovingElevator>("Elevator");
		GameObject liftswitch = Scene.Make<CButtonSwitch>("Elevator/Switch").gameObject;
		foreach (string child in new[] { "1", "2", "3" }) Scene.Make("Elevator/Switch/" + child);
		// The elevator switch is handed over by OnTriggerStay rather than OnTriggerEnter.
		Steers(liftswitch, "OnTriggerStay", () => lift.direction);

		// player.reset undoes the door after one frame: gate closed at local z 0.05 and the switch
		// active again.
		player.reset = true;
		Host.Frame();
		Assert.False(gate.isOpened);
		Assert.Equal(0.05f, gate.transform.localPosition.z, 3);
		Assert.True(door.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void W5_GatesRiseAndCloseAndTheRemoteOpensTheDoor()
	{
		CTiggerGate gate = Body<CTiggerGate>("Gate");
		gate.gameObject.AddComponent<AudioSource>();
		// On "Blue" the gate jumps to y 4, then RunUntil waits for closetimer 0.3 to turn it off
		// and bring it back to 0.
		gate.closetimer = 0.3f;
		GameObject pushgate = Scene.Make("Push/gate");
		GameObject press = Scene.Make<CPushSwitch>("Push/Switch").gameObject;
		Scene.Make("RemoteDoor/RightDoor");
		GameObject controller = Scene.Make<CRemoteDoor>("RemoteDoor/Controller").gameObject;
		GameObject remote = Box("Remote", 0);
		remote.tag = "RemoteControllerBlue";
		Scene.Camera("Main Camera", new Vector3(0, 0, -20), "MainCamera");
		Scene.Make("ItemCamera");
		// The clip is added so the test can check that the remote tap enables Take 001.
		player.gameObject.AddComponent<Animation>().AddClip(new AnimationClip { name = "Take 001", length = 1f }, "Take 001");
		// Both flags start true, so the remote tap is seen clearing them.
		player.isstop = player.iscontroll = true;
		Host.Frame();

		gate.on("Blue");
		Assert.Equal(4f, gate.transform.position.y, 3);
		Assert.True(Host.RunUntil(() => !gate.isOn()));
		Assert.Equal(0f, gate.transform.position.y, 3);

		// The crate's collision raises the push gate over five frames; the exit message returns it
		// to a fixed local height in one frame.
		Host.Send(press, "OnCollisionEnter", new Collision(Scene.Make("Crate")));
		Host.RunFrames(5);
		Assert.True(pushgate.transform.position.y > 0.05f);
		Host.Send(press, "OnCollisionExit", new Collision(Scene.Make("Crate")));
		Host.Frame();
		Assert.Equal(-1.753534f, pushgate.transform.localPosition.y, 3);

		// Tapping the box tagged RemoteControllerBlue hides RightDoor and the controller, moves
		// the main camera to x -9 and frees the player.
		Scene.Tap(uicam, remote);
		Assert.False(Scene.Make("RemoteDoor/RightDoor").activeSelf);
		Assert.False(player.isstop || player.iscontroll);
		Assert.False(controller.activeSelf);
		Assert.Equal(-9f, Camera.main.transform.position.x, 3);
		Assert.True(player.animation["Take 001"].enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void W6_PickedRemoteShowsItsButtonAndOnReachesTheRobot()
	{
		GameObject trigger = Scene.Make("RoboTrigger");
		trigger.tag = "RoboTrigger";
		// Gives RoboTrigger a 10 by 10 2D box; the remote is placed at (1, 1).
		Scene.Make<BoxCollider2D>("RoboTrigger/Remote_Area").size = new Vector2(10, 10);
		Robot robot = Body<Robot>("RoboTrigger");
		GameObject button = Scene.Make<CRemoteRobot>("RoboTrigger/Remote_UI/Blue").gameObject;
		GameObject on = Box("RoboTrigger/Remote_UI/Blue/On", -2);
		Box("RoboTrigger/Remote_UI/Blue/Off", 2);
		button.SetActive(false);
		GameObject remote = Scene.Make<CRemoteController>("Remote").gameObject;
		remote.GetComponent<CRemoteController>().color = "Blue";
		remote.transform.position = new Vector3(1, 1, 0);
		Host.Frame();

		// The player's collision shows the Blue button at once; one frame later the remote is
		// destroyed, which Unity's bool conversion reports as false.
		Host.Send(remote, "OnCollisionEnter", new Collision(player.gameObject));
		Assert.True(button.activeSelf);
		Host.Frame();
		Assert.False(remote);
		// Tapping On sends "on Blue" to the robot and hides the button.
		Scene.Tap(uicam, on);
		Assert.Equal(new[] { "on Blue" }, robot.calls);
		Assert.False(button.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void W7_LightsToggleFollowTheRunnerAndBlackOut()
	{
		CLightScripts lamp = Scene.Make<Light>("Lamp").gameObject.AddComponent<CLightScripts>();
		// With repeatcount 2 the first on lights the lamp, but after off a second on leaves it
		// dark.
		lamp.repeatcount = 2;
		CLightControllerScripts row = Scene.Make<CLightControllerScripts>("Lights");
		GameObject near = Scene.Make("Lights/Near"), far = Scene.Make("Lights/Far");
		// Far sits at x 10, so moving the player to x 9 swaps which child is active.
		far.transform.position = new Vector3(10, 0, 0);
		Light main = Scene.Make<Light>("MianLight"), lava = Scene.Make<Light>("MainCamera/Light"), blackout = Scene.Make<Light>("Player/blackoutlight");
		blackout.enabled = false;
		Host.Frame();

		lamp.on("Blue");
		Assert.True(lamp.light.enabled);
		lamp.off("Blue");
		lamp.on("Blue");
		Assert.False(lamp.light.enabled);

		Assert.True(near.activeSelf);
		Assert.False(far.activeSelf);
		player.transform.position = new Vector3(9, 0, 0);
		Host.Frame();
		Assert.False(near.activeSelf);
		Assert.True(far.activeSelf);

		// turnofflight swaps MianLight and MainCamera/Light for the blackout light with ambient
		// red 0; turnonlight restores them with ambient red 0.3.
		CLightControll.Instance.turnofflight();
		Assert.False(main.enabled || lava.enabled);
		Assert.True(blackout.enabled);
		Assert.Equal(0f, RenderSettings.ambientLight.r);
		CLightControll.Instance.turnonlight();
		Assert.True(main.enabled && lava.enabled);
		Assert.False(blackout.enabled);
		Assert.Equal(0.3f, RenderSettings.ambientLight.r, 3);
		Assert.Empty(Host.Errors);
	}
}
