// Carriers (issue 8, jobs C1-C7): lifts, moving floors, elevators, platforms, cranes and magnets,
// built as their scripts look them up and run in the host loop with switch calls and contacts.
using System;
using UnityEngine;
using Xunit;

public class CarrierTests : IDisposable
{
	readonly CCharacterController runner;

	public CarrierTests()
	{
		Scene.Reset();
		// The runner as the carriers read it: tag, collider, body, clips and sounds. Its own run is
		// the runner issue's job, so its controller stays disabled and only holds the fields.
		GameObject player = Scene.Box("Player", new Vector3(0, 0, 6), Vector3.one);
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		Animation anim = player.AddComponent<Animation>();
		foreach (string clip in new[] { "Idle", "Player_Run" }) anim.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		for (int i = 0; i < 4; i++) player.AddComponent<AudioSource>();
		runner = player.AddComponent<CCharacterController>();
		runner.enabled = false;
		runner.speed = runner.playerspeed = 0.02f;
	}

	public void Dispose() { Host.Clear(); }

	Vector3 At { get { return runner.transform.position; } }

	static Collider Mark(string path, string tag = "TriggerCheckPoint")
	{
		GameObject go = Scene.Box(path, Vector3.zero, Vector3.one);
		go.tag = tag;
		return go.GetComponent<Collider>();
	}

	static T Carrier<T>(string path, Vector3 place, int sounds = 2) where T : Component
	{
		GameObject go = Scene.Make(path);
		go.transform.position = place;
		for (int i = 0; i < sounds; i++) go.AddComponent<AudioSource>();
		return go.AddComponent<T>();
	}

	void Board(Component carrier, string contact = "OnCollisionStay")
	{
		Host.Send(carrier.gameObject, contact, new Collision(runner.gameObject));
	}

	[Fact]
	public void C1_LiftCarriesTheRunnerUpToItsEndpointAndAnEmptyLiftTurnsWhileRepeatsLast()
	{
		CLiftScripts lift = Carrier<CLiftScripts>("Lift/Body", Vector3.zero);
		lift.direction = new Vector3(-1, 0, 0);
		lift.speed = 0.01f;
		Scene.Make("Lift/Body/Switch");
		Scene.Make("Lift/Switch_UI");
		Host.Frame();

		Board(lift);
		Host.RunFrames(3);
		Assert.True(runner.isstop);
		Assert.Equal(0f, runner.playerspeed);
		Assert.Equal(0f, lift.transform.position.x);
		lift.on("Blue");
		Assert.True(Host.RunUntil(() => lift.transform.position.x < -1));
		Assert.Equal(lift.transform.position.x, At.x, 3);
		Host.Send(lift.gameObject, "OnTriggerEnter", Mark("Lift/up"));
		float y = lift.transform.position.y;
		Assert.True(Host.RunUntil(() => lift.transform.position.y > y + 1));
		Host.Send(lift.gameObject, "OnTriggerEnter", Mark("Lift/endpoint"));
		Host.RunFrames(2);
		Assert.False(lift.isOn());
		Assert.False(runner.isstop);
		Assert.Equal(0.016f, runner.playerspeed);
		Assert.True(runner.animation["Player_Run"].enabled);
		Assert.False(Scene.Make("Lift/Switch_UI").activeSelf);
		Assert.False(Scene.Make("Lift/Body/Switch").activeSelf);

		CLiftScripts empty = Carrier<CLiftScripts>("Empty/Body", new Vector3(20, 0, 0));
		empty.direction = new Vector3(1, 0, 0);
		empty.speed = 0.01f;
		empty.isauto = true;
		empty.waittime = 0;
		Assert.True(Host.RunUntil(() => empty.transform.position.x > 21));
		Host.RunFor(150);
		Host.Send(empty.gameObject, "OnTriggerEnter", Mark("Empty/right"));
		float x = empty.transform.position.x;
		Assert.True(Host.RunUntil(() => empty.transform.position.x < x - 1));
		Host.Send(empty.gameObject, "OnTriggerEnter", Mark("Empty/left"));
		Assert.False(empty.isOn());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void C1_MoveFloorCarriesTheRunnerTurnsOnYellowAndSendsRunnerAndChasterBackAtTheEnd()
	{
		// The Chaster's own start needs the stage's navigation marker and end point.
		Scene.Make("UI/other/active");
		Scene.Make("UI/other/deactive");
		Scene.Make<CDisplayNavy>("UI/other").gameObject.SetActive(false);
		Scene.Make<CGameEndPoint>("End").transform.position = new Vector3(-100, 0, 0);
		CChaserScripts chaster = Scene.Make<CChaserScripts>("Chaster");
		chaster.gameObject.AddComponent<Rigidbody>();
		Animation fly = chaster.gameObject.AddComponent<Animation>();
		foreach (string clip in new[] { "Fly", "Attack" }) fly.AddClip(new AnimationClip { name = clip, length = 1f }, clip);

		CMoveFloor floor = Carrier<CMoveFloor>("Floor/Body", Vector3.zero);
		floor.direction = new Vector3(0, 1, 0);
		floor.speed = 0.002f;
		Scene.Make("Floor/Body/Switch");
		Scene.Make("Floor/Switch_UI");
		Host.Frame();

		Board(floor);
		Assert.True(runner.isstop);
		floor.on("Blue");
		Assert.True(Host.RunUntil(() => floor.transform.position.y > 1));
		Assert.Equal(floor.transform.position.y, At.y, 1);
		floor.on("Yellow");
		float y = floor.transform.position.y;
		Assert.True(Host.RunUntil(() => floor.transform.position.y < y - 1));
		Assert.Equal(floor.transform.position.y, At.y, 1);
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
		empty.waittime = 0;
		Host.RunFor(150);
		empty.on("Blue");
		Host.Send(empty.gameObject, "OnTriggerEnter", Mark("Empty/down"));
		Assert.True(Host.RunUntil(() => empty.transform.position.y < -1));
		Host.Send(empty.gameObject, "OnTriggerEnter", Mark("Empty/up"));
		Assert.False(empty.isOn());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void C2_ElevatorCarriesTheRunnerToTargetspotShuttlesPausesAndResets()
	{
		UISwitch panel = Scene.Make<UISwitch>("UI_Switch");
		CAutoMovingElevator lift = Carrier<CAutoMovingElevator>("Elevator", Vector3.zero, 0);
		lift.direction = 1;
		lift.speed = 2;
		lift.targetspot = -1;
		GameObject light = Scene.Make("Elevator/Light");
		Host.Frame();
		panel.state = 1;

		Board(lift);
		Assert.True(Host.RunUntil(() => !light.activeSelf));
		Assert.Equal(-1f, lift.transform.position.x, 0);
		Assert.Equal(lift.transform.position.x, At.x, 3);
		Assert.False(runner.isstop);
		Assert.Equal(0.015f, runner.playerspeed);
		Assert.NotEqual(1, panel.state);

		runner.reset = true;
		Host.Frame();
		Assert.Equal(Vector3.zero, lift.transform.position);
		Assert.True(light.activeSelf);
		runner.reset = false;

		// An auto elevator shuttles: off to the left, back at a wall; its on/off trigger pauses it.
		CAutoMovingElevator shuttle = Carrier<CAutoMovingElevator>("Shuttle", new Vector3(20, 0, 0), 0);
		shuttle.isAutoMoving = true;
		shuttle.speed = 2;
		CAuto_ElevatorOnOff onoff = Carrier<CAuto_ElevatorOnOff>("Shuttle/OnOff", Vector3.zero, 0);
		onoff.gameObject.AddComponent<MeshRenderer>();
		onoff.triggercount = 1;
		Assert.True(Host.RunUntil(() => shuttle.transform.position.x < 19.5f));
		Scene.Make("Wall").tag = "BackgoundBox";
		Host.Send(shuttle.gameObject, "OnCollisionEnter", new Collision(Scene.Make("Wall")));
		float x = shuttle.transform.position.x;
		Assert.True(Host.RunUntil(() => shuttle.transform.position.x > x + 0.3f));
		Host.Send(onoff.gameObject, "OnTriggerEnter", runner.collider);
		x = shuttle.transform.position.x;
		Host.RunFrames(5);
		Assert.Equal(x, shuttle.transform.position.x);
		Host.Send(onoff.gameObject, "OnTriggerEnter", runner.collider);
		Assert.True(Host.RunUntil(() => shuttle.transform.position.x > x + 0.3f));
		Assert.Empty(Host.Errors);
	}
}
