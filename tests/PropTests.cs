/*
 * Drives stage gadgets through the Scene and Host harness: conveyors, fans, presses, the boss
 * plate, roller, seesaw, treadmill, piston, arcade robot, removal triggers, timers, emoticons and
 * small visual scripts. Each test builds the named children a gadget looks up and runs time with
 * RunFrames, RunFor or RunUntil. It stands in for physics by sending OnCollision and OnTrigger
 * messages with Host.Send, and throws switches with on and off plus a colour name. Every test
 * starts from Scene.Reset, ends with Host.Clear, and finally requires Host.Errors to be empty.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PropTests : IDisposable
{
	public PropTests() { Scene.Reset(); }
	public void Dispose() { Host.Clear(); }

	/// <summary>The runner as the gadgets read it: tag, body and controller fields (its own messages need a whole stage, so it is off).</summary>
	static CCharacterController Runner(Vector3 at)
	{
		CCharacterController runner = Body("Player", at, "Player").AddComponent<CCharacterController>();
		runner.enabled = false;
		return runner;
	}

	/// <summary>A runner that runs: the children, clips, sounds, UI and stage marks CCharacterController looks up, held still.</summary>
	static CCharacterController Running(Vector3 at)
	{
		Scene.Camera("Main", at + new Vector3(0, 0, -10), "MainCamera");
		Scene.Make("Uicam");
		Scene.Make<CGameEndPoint>("End");
		Scene.Make("UI/Tutorial_Text");
		Scene.Make<CDisplayNavy>("UI/omega").enabled = false;
		Scene.Make<CBoostItemManage>("UI/result/items").enabled = false;
		// Five result slots, boost_items1 to boost_items5, each with a Black and a buttons child.
		for (int i = 1; i < 6; i++) { Scene.Make("UI/result/items/boost_items" + i + "/Black"); Scene.Make("UI/result/items/boost_items" + i + "/buttons"); }
		// Hidden at the start; the press test expects it to show only after the runner itself
		// reaches endpoint.
		GameObject.Find("UI/result").SetActive(false);
		CStageInfo stage = Scene.Make<CStageInfo>("stage1");
		stage.enabled = false;
		// The singleton's stage list holds just this CStageInfo, and stagename matches that
		// object's name.
		CNetWork.Instance.info = new[] { stage };
		CNetWork.Instance.stagename = "stage1";
		GameObject player = Body("Player", at, "Player");
		Clips(player, 1, "Idle", "Player_Run");
		for (int i = 0; i < 4; i++) player.AddComponent<AudioSource>();
		foreach (string part in new[] { "Balloon", "Prop_Booster", "JetPack", "Shadow", "FlyPointac", "ShadowPoint", "Fx_CG_TraceDust", "Dummy01", "Unit_RobotA01" }) Scene.Make("Player/" + part);
		// These four models start inactive; the press test expects Unit_RobotA01_Pressed to come
		// on when Unit_RobotA01 goes off.
		foreach (string part in new[] { "Unit_RobotA01_Pressed", "Unit_RobotA01_Crashed", "Unit_RobotA01_FallOff", "Uint_RobotA01_BurnDie" }) Scene.Make("Player/" + part).SetActive(false);
		CCharacterController runner = player.AddComponent<CCharacterController>();
		runner.isstop = true;
		return runner;
	}

	/// <summary>
	/// Box with a Rigidbody and a tag, Untagged by default; tests pass Player, Enemy, Ice or
	/// BackgoundBox where a gadget treats those differently.
	/// </summary>
	static GameObject Body(string path, Vector3 at, string tag = "Untagged")
	{
		GameObject go = Scene.Box(path, at, Vector3.one);
		go.tag = tag;
		go.AddComponent<Rigidbody>();
		return go;
	}

	/// <summary>
	/// Four-vertex mesh whose uv[0] starts at (0,0), so a scroll shows up as uv[0].x or uv[0].y
	/// leaving zero.
	/// </summary>
	static Mesh Quad(GameObject go)
	{
		Mesh mesh = go.AddComponent<MeshFilter>().mesh;
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0), new Vector2(1, 1) };
		mesh.vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0) };
		return mesh;
	}

	/// <summary>
	/// One clip per name, all the same length and keyed by that name, so tests can check
	/// anim[name].enabled or compare anim.clip with GetClip(name).
	/// </summary>
	static Animation Clips(GameObject go, float length, params string[] names)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach (string name in names) anim.AddClip(new AnimationClip { name = name, length = length }, name);
		return anim;
	}

	[Fact]
	public void ConveyorsScrollAndPush()
	{
		CCharacterController runner = Runner(new Vector3(0, 1, 0));
		GameObject belt = Scene.Make("Conveyer/Belt");
		Mesh beltMesh = Quad(belt);
		CTriggerConveyer conveyer = belt.AddComponent<CTriggerConveyer>();
		conveyer.speed = 1;
		conveyer.direction = Vector3.right;
		GameObject enemy = Body("Enemy", new Vector3(2, 1, 0), "Enemy");
		CEnemyA2Controller walker = enemy.AddComponent<CEnemyA2Controller>();
		walker.enabled = false;
		GameObject crate = Body("Crate", new Vector3(3, 1, 0));
		Host.RunFrames(2);
		// Before any switch the belt's uv stays put.
		Assert.Equal(0f, beltMesh.uv[0].x);

		// Blue scrolls uv toward negative x and pushes bodies to negative x; Yellow later reverses
		// both.
		conveyer.on("Blue");
		Host.RunFrames(2);
		Assert.True(beltMesh.uv[0].x < 0);
		foreach (GameObject on in new[] { runner.gameObject, enemy, crate }) Host.Send(belt, "OnCollisionStay", new Collision(on));
		Assert.True(runner.rigidbody.velocity.x < 0);
		// A plain crate's x velocity is expected to be five times the runner's, to four decimals.
		Assert.Equal(5 * runner.rigidbody.velocity.x, crate.rigidbody.velocity.x, 4);
		// An Enemy on the belt has 0.006 added to its speed of 0.016 while touching, and exit
		// brings it back to 0.016.
		Assert.Equal(0.016f + 0.006f, walker.speed, 4);
		Host.Send(belt, "OnCollisionExit", new Collision(enemy));
		Assert.Equal(0.016f, walker.speed);

		conveyer.on("Yellow");
		runner.rigidbody.velocity = Vector3.zero;
		Host.Send(belt, "OnCollisionStay", new Collision(runner.gameObject));
		Assert.True(runner.rigidbody.velocity.x > 0);
		float before = beltMesh.uv[0].x;
		Host.RunFrames(2);
		Assert.True(beltMesh.uv[0].x > before);

		// CConveyer, CBeltAnimation and CBeltUV scroll with no switch: uv or texture offset moves
		// to positive x within two frames.
		GameObject slow = Scene.Make("Slow");
		Mesh slowMesh = Quad(slow);
		Scene.Make("Slow/Rail");
		CConveyer slowBelt = slow.AddComponent<CConveyer>();
		slowBelt.direction = -1;
		slowBelt.ispush = true;
		CBeltAnimation animated = Scene.Make<CBeltAnimation>("Animated");
		Mesh animatedMesh = Quad(animated.gameObject);
		CBeltUV textured = Scene.Make<CBeltUV>("Textured");
		textured.gameObject.AddComponent<MeshRenderer>();
		Host.RunFrames(2);
		Assert.True(slowMesh.uv[0].x > 0);
		Assert.True(animatedMesh.uv[0].x > 0);
		Assert.True(textured.GetComponent<MeshRenderer>().material.mainTextureOffset.x > 0);
		// With ispush set, CConveyer marks the runner isdownspeed on contact and clears it on
		// exit.
		Host.Send(slow, "OnCollisionEnter", new Collision(runner.gameObject));
		Assert.True(runner.isdownspeed);
		Host.Send(slow, "OnCollisionExit", new Collision(runner.gameObject));
		Assert.False(runner.isdownspeed);
		// A stay message moves a plain crate directly, from x 3 to 3.01.
		Host.Send(slow, "OnCollisionStay", new Collision(crate));
		Assert.Equal(3.01f, crate.transform.position.x, 4);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FanPushesUpToItsBlockingLine()
	{
		CCharacterController runner = Runner(new Vector3(1, 0, 0));
		GameObject actived = Scene.Make("FanStage/Actived");
		actived.SetActive(false);
		// The trigger box is 8 wide and centred on the origin; the wall at x 2 lies between near
		// at 1.5 and far at 3.
		GameObject fan = Scene.Box("FanStage/Fan", Vector3.zero, new Vector3(8, 2, 1));
		fan.GetComponent<BoxCollider>().isTrigger = true;
		NcRotation blades = Scene.Make<NcRotation>("FanStage/Fan/Item");
		blades.enabled = false;
		CTriggerFan blower = fan.AddComponent<CTriggerFan>();
		blower.direction = Vector3.right;
		blower.speed = 1;
		Collider wall = Scene.Box("Wall", new Vector3(2, 0, 0), Vector3.one).GetComponent<Collider>();
		Collider near = Body("Near", new Vector3(1.5f, 0, 0)).GetComponent<Collider>();
		Collider far = Body("Far", new Vector3(3, 0, 0)).GetComponent<Collider>();
		// Far is reported inside the trigger too, yet it is expected to stay still because it lies
		// past the wall.
		Collider[] touching = { wall, runner.collider, near, far };
		Host.RunFrames(1);

		// on enables the blades' NcRotation and activates the Actived sibling; off turns both back
		// off.
		blower.on("Blue");
		Assert.True(blades.enabled);
		Assert.True(actived.activeSelf);
		foreach (Collider c in touching) Host.Send(fan, "OnTriggerStay", c);
		Host.RunFrames(1);
		Assert.True(runner.rigidbody.velocity.x > 0);
		// Near gets lift as well as push: both x and y velocity end up positive.
		Assert.True(near.rigidbody.velocity.x > 0 && near.rigidbody.velocity.y > 0);
		Assert.Equal(Vector3.zero, far.rigidbody.velocity);

		blower.off("Blue");
		Assert.False(blades.enabled);
		Assert.False(actived.activeSelf);
		runner.rigidbody.velocity = near.rigidbody.velocity = Vector3.zero;
		// With the fan off, further frames add no velocity even to bodies that were being pushed.
		Host.RunFrames(2);
		Assert.Equal(Vector3.zero, runner.rigidbody.velocity);
		Assert.Equal(Vector3.zero, near.rigidbody.velocity);

		// A fan blowing down from above y = 0 pushes the bodies under it.
		Scene.Make("DownStage/Actived");
		// The box spans y 1 to 9, so the body at y 3 is inside it.
		GameObject down = Scene.Box("DownStage/Fan", new Vector3(20, 5, 0), new Vector3(2, 8, 1));
		Scene.Make<NcRotation>("DownStage/Fan/Item");
		CTriggerFan downer = down.AddComponent<CTriggerFan>();
		downer.direction = Vector3.down;
		downer.speed = 1;
		Collider under = Body("Under", new Vector3(20, 3, 0)).GetComponent<Collider>();
		Host.RunFrames(1);
		downer.on("Blue");
		Host.Send(down, "OnTriggerStay", under);
		Host.RunFrames(1);
		Assert.True(under.rigidbody.velocity.y < 0);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PressFallsAndFlattensTheRunnerUnderIt()
	{
		CCharacterController runner = Running(new Vector3(0, 1, 0));
		GameObject pressed = runner.transform.FindChild("Unit_RobotA01_Pressed").gameObject;
		GameObject press = Scene.Make("Press/Body");
		press.transform.position = new Vector3(0, 5, 0);
		press.AddComponent<AudioSource>();
		CTriggerPressnPush pusher = press.AddComponent<CTriggerPressnPush>();
		pusher.speed = 4;
		// endpoint at y 2 and startpoint at y 5 mark the bottom and top of the press stroke.
		Collider endpoint = Scene.Box("endpoint", new Vector3(0, 2, 0), Vector3.one).GetComponent<Collider>();
		Collider startpoint = Scene.Box("startpoint", new Vector3(0, 5, 0), Vector3.one).GetComponent<Collider>();
		Host.RunFrames(1);

		pusher.on("Blue");
		// Waits, up to the 15000 limit, for the press to fall below y 2.
		Assert.True(Host.RunUntil(() => press.transform.position.y < 2, 15000));
		// Reaching endpoint flattens the runner: reset set, directstate 1, pusher set to the
		// press, a kinematic body, the Pressed model shown in place of Unit_RobotA01, and the
		// press marked directing.
		Host.Send(press, "OnTriggerEnter", endpoint);
		Assert.True(runner.reset);
		Assert.Equal(1, runner.directstate);
		Assert.Same(press, runner.pusher);
		Assert.True(runner.rigidbody.isKinematic);
		Assert.True(pressed.activeSelf);
		Assert.False(runner.transform.FindChild("Unit_RobotA01").gameObject.activeSelf);
		Assert.True(pusher.isdirecting);
		// While down, the press knocks an Enemy it hits toward positive x.
		GameObject enemy = Body("Enemy", new Vector3(1, 2, 0), "Enemy");
		Host.Send(press, "OnCollisionEnter", new Collision(enemy));
		Assert.True(enemy.rigidbody.velocity.x > 0);

		Assert.True(Host.RunUntil(() => press.transform.position.y > 5, 15000));
		// On the way up the runner rides 6 below the press, within 0.1.
		Assert.True(Mathf.Abs(press.transform.position.y - 6 - runner.transform.position.y) < 0.1f);
		// startpoint ends directing, and from then on the runner sinks frame by frame.
		Host.Send(press, "OnTriggerEnter", startpoint);
		Assert.False(pusher.isdirecting);
		float flattened = runner.transform.position.y;
		Host.RunFrames(3);
		Assert.True(runner.transform.position.y < flattened);
		// GameObject.Find skips inactive objects, so the hidden panel is reached through FindChild
		// from UI.
		Assert.False(GameObject.Find("UI").transform.FindChild("result").gameObject.activeSelf);
		Host.Send(runner.gameObject, "OnTriggerEnter", endpoint);
		Host.RunFrames(1);
		Assert.True(GameObject.Find("UI/result").activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PressScriptRisesFallsAndSinksTheRunner()
	{
		CCharacterController runner = Runner(new Vector3(0, 1, 0));
		CPressScript crusher = Scene.Make<CPressScript>("Crusher");
		crusher.transform.position = new Vector3(0, 5, 0);
		// With postiony 5 and speed 20 the crusher falls below 0 and returns above 5 on its own,
		// with no switch.
		crusher.postiony = 5;
		crusher.speed = 20;
		Assert.True(Host.RunUntil(() => crusher.transform.position.y < 0, 15000));
		Assert.True(Host.RunUntil(() => crusher.transform.position.y > 5, 15000));
		// Touching the runner makes it kinematic and puts it at y -9, to four decimals.
		Host.Send(crusher.gameObject, "OnTriggerEnter", runner.collider);
		Assert.True(runner.rigidbody.isKinematic);
		Assert.Equal(-9f, runner.transform.position.y, 4);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void IcePlateRaisesTheWiresAndTheBossRunsDownItsHitPoints()
	{
		CCharacterController runner = Runner(new Vector3(-20, 0, 0));
		CBossGame game = Scene.Make<CBossGame>("Boss");
		GameObject boss = Scene.Make("Boss/Boss_Robot");
		Animation anim = Clips(boss, 0.05f, "Idle", "Attack", "PowerOn", "PowerOff");
		CBossCharacter character = boss.AddComponent<CBossCharacter>();
		character.maxHitPoint = 2;
		game.wire.Add(Scene.Make("Wire1"));
		game.wire.Add(Scene.Make("Wire2"));
		CPushTrigger plate = Scene.Make<CPushTrigger>("Boss/Plate");
		// The plate sits at local y -7.05, and resetpostion holds the same value so a reset puts
		// it back there.
		plate.transform.localPosition = new Vector3(0, -7.05f, 0);
		plate.resetpostion = new Vector3(0, -7.05f, 0);
		GameObject ice = Body("Ice", new Vector3(0.05f, 100, 0), "Ice");

		Host.RunFrames(1);
		// First ice contact moves the ice to (0, 96.7, 6) and starts raising both wires, which
		// stop at y 0.3.
		Host.Send(plate.gameObject, "OnCollisionStay", new Collision(ice));
		Assert.Equal(new Vector3(0, 96.7f, 6), ice.transform.position);
		Assert.True(Host.RunUntil(() => game.wire[0].transform.position.y > 0));
		Host.RunFrames(3);
		Assert.Equal(0.3f, game.wire[0].transform.position.y, 4);
		Assert.Equal(0.3f, game.wire[1].transform.position.y, 4);
		// A second contact, once the wires are up, leaves the ice kinematic.
		Host.Send(plate.gameObject, "OnCollisionStay", new Collision(ice));
		Assert.True(ice.rigidbody.isKinematic);

		// The boss alternates Attack and Idle. Two hits during Idle, even with maxHitPoint 2,
		// leave it powered and it attacks again; a third hit later switches it to PowerOff.
		Assert.True(Host.RunUntil(() => anim["Attack"].enabled));
		Assert.True(Host.RunUntil(() => anim["Idle"].enabled));
		character.decreaseHP();
		character.decreaseHP();
		Host.RunFor(300);
		Assert.NotSame(anim.GetClip("PowerOff"), anim.clip);
		Assert.True(Host.RunUntil(() => anim["Attack"].enabled));
		Host.RunFor(800);
		character.decreaseHP();
		Assert.True(Host.RunUntil(() => anim.clip == anim.GetClip("PowerOff")));

		// runner.reset restarts the fight: within two frames the wires drop back to 0 and the
		// plate returns to -7.05.
		runner.reset = true;
		Host.RunFrames(2);
		Assert.Equal(0f, game.wire[0].transform.position.y);
		Assert.Equal(-7.05f, plate.transform.localPosition.y, 4);
		runner.reset = false;
		// Once reset clears, the boss stays on PowerOff with neither Idle nor Attack playing.
		Host.RunFor(200);
		Assert.Same(anim.GetClip("PowerOff"), anim.clip);
		Assert.False(anim["Idle"].enabled || anim["Attack"].enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RollerTurnsAndMovesTheBodyUpToItsLimit()
	{
		GameObject roller = Scene.Make("Slider/Roller");
		// The body spins about z, yet with isauto false the roller's rotation stays identity until
		// a switch.
		roller.AddComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 1);
		CRollerScripts turner = roller.AddComponent<CRollerScripts>();
		turner.direction = Vector3.forward;
		turner.speed = 0.05f;
		turner.isauto = false;
		roller.AddComponent<COjbectControll_ChildRoller>();
		CCheckBody body = Scene.Make<CCheckBody>("Slider/body");
		body.direction = Vector3.right;
		Collider max = Scene.Box("Slider/max", new Vector3(5, 0, 0), Vector3.one).GetComponent<Collider>();
		Host.RunFrames(2);
		Assert.Equal(Quaternion.identity, roller.transform.localRotation);

		turner.on("Blue");
		Assert.True(Host.RunUntil(() => body.transform.position.x > 0.05f));
		// The body rolls evenly with the turn: half the turn in radians, as under a rim of radius 0.5.
		Assert.True(Host.RunUntil(() => roller.transform.localEulerAngles.z > 120));
		Assert.Equal(0.5f * Mathf.Deg2Rad * roller.transform.localEulerAngles.z, body.transform.position.x, 2);
		// Touching max stops the body where it is.
		Host.Send(body.gameObject, "OnTriggerStay", max);
		float stopped = body.transform.position.x;
		Host.RunFrames(5);
		Assert.Equal(stopped, body.transform.position.x);

		// Red stops the roller from turning any further.
		turner.on("Red");
		Quaternion still = roller.transform.localRotation;
		Host.RunFrames(3);
		Assert.Equal(still, roller.transform.localRotation);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SeesawLoosensOnContactAndGoesBackOnReset()
	{
		CCharacterController runner = Runner(new Vector3(-20, 0, 0));
		CSeesawScripts seesaw = Scene.Make<CSeesawScripts>("Seesaw");
		seesaw.originpos = new Vector3(1, 2, 3);
		seesaw.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		Host.RunFrames(1);
		// A BackgoundBox hit keeps it kinematic; only the runner's hit frees it.
		Host.Send(seesaw.gameObject, "OnCollisionEnter", new Collision(Body("Back", Vector3.zero, "BackgoundBox")));
		Assert.True(seesaw.rigidbody.isKinematic);
		Host.Send(seesaw.gameObject, "OnCollisionEnter", new Collision(runner.gameObject));
		Assert.False(seesaw.rigidbody.isKinematic);
		seesaw.transform.position = new Vector3(5, 5, 5);

		// reset makes it kinematic again and puts it back at originpos with rotation Euler(-90,
		// 90, 0).
		runner.reset = true;
		Host.RunFrames(1);
		Assert.True(seesaw.rigidbody.isKinematic);
		Assert.Equal(new Vector3(1, 2, 3), seesaw.transform.position);
		Assert.Equal(Quaternion.Euler(-90, 90, 0), seesaw.transform.rotation);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TreadmillHighlightsItsMarkersAndAdvances()
	{
		CTreadMillController mill = Scene.Make<CTreadMillController>("Mill");
		// Six markers, 0 to 5, each with blue and yellow balls under ball/i_ball.
		for (int i = 0; i < 6; i++)
		{
			Scene.Make("Mill/" + i);
			Scene.Make("Mill/ball/" + i + "_ball/blue");
			Scene.Make("Mill/ball/" + i + "_ball/yellow");
		}
		// dual with startindex 5: Blue flattens markers 5 and 2, three apart, and shows their blue
		// balls while hiding 5's yellow; off moves on to 0 and 3 and shows 5's yellow again.
		mill.dual = true;
		mill.startindex = 5;
		Host.RunFrames(1);

		mill.on("Blue");
		Func<int, bool> flat = i => mill.transform.FindChild(i.ToString()).localScale.z == 0;
		Func<int, bool> blue = i => mill.transform.FindChild("ball/" + i + "_ball/blue").gameObject.activeSelf;
		Assert.Equal(new[] { false, false, true, false, false, true }, new[] { 0, 1, 2, 3, 4, 5 }.Select(flat));
		Assert.Equal(new[] { false, false, true, false, false, true }, new[] { 0, 1, 2, 3, 4, 5 }.Select(blue));
		Assert.False(mill.transform.FindChild("ball/5_ball/yellow").gameObject.activeSelf);

		mill.off("Blue");
		Assert.Equal(new[] { true, false, false, true, false, false }, new[] { 0, 1, 2, 3, 4, 5 }.Select(flat));
		Assert.Equal(new[] { true, false, false, true, false, false }, new[] { 0, 1, 2, 3, 4, 5 }.Select(blue));
		Assert.True(mill.transform.FindChild("ball/5_ball/yellow").gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PistonDescendsWaitsRisesTurnsAndRepeats()
	{
		CTickTickTickController piston = Scene.Make<CTickTickTickController>("Piston");
		piston.waittime = 1;
		piston.anglespeed = 30;
		piston.anglesetting = 90;
		Collider downline = Scene.Box("downline", Vector3.zero, Vector3.one).GetComponent<Collider>();
		Collider upline = Scene.Box("upline", Vector3.zero, Vector3.one).GetComponent<Collider>();
		Host.RunFrames(2);
		// The piston holds y 0 until it is switched on.
		Assert.Equal(0f, piston.transform.position.y);

		piston.on("Blue");
		Host.RunFrames(3);
		Assert.True(piston.transform.position.y < 0);
		// downline stops the descent; the piston holds its bottom for a time, then rises.
		Host.Send(piston.gameObject, "OnTriggerStay", downline);
		float bottom = piston.transform.position.y;
		Host.RunFrames(2);
		Assert.Equal(bottom, piston.transform.position.y);
		Assert.True(Host.RunUntil(() => piston.transform.position.y > bottom));
		// upline ends the rise; before descending again the piston turns to y angle 90.
		Host.Send(piston.gameObject, "OnTriggerStay", upline);
		float top = piston.transform.position.y;
		Assert.True(Host.RunUntil(() => piston.transform.position.y < top, 15000));
		Assert.Equal(90f, piston.transform.eulerAngles.y, 1);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ArcadeRobotRisesAttacksSinksAndFallsToFire()
	{
		// position/a at x 4 is where the bottom jumps when it reaches downline.
		Scene.Make("Arcade/position/a").transform.position = new Vector3(4, 0, 0);
		CArcadeBottom bottom = Scene.Make<CArcadeBottom>("Arcade/Body");
		bottom.waittime = 0;
		GameObject robot = Scene.Make("Arcade/Body/TiggerRobot/Body");
		Animation anim = Clips(robot, 0.03f, "Idle", "Attack", "PowerOn", "PowerOff");
		ParticleSystem[] torches = new ParticleSystem[2];
		int t = 0;
		foreach (string side in new[] { "R", "L" })
		{
			// A torch sits at the end of each arm's Bip01 bone chain, R then L, with a disabled
			// BoxCollider.
			GameObject torch = Scene.Make("Arcade/Body/TiggerRobot/Body/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 " + side + " Clavicle/Bip01 " + side + " UpperArm/Bip01 " + side + " Forearm/Bip01 " + side + " Hand/Fx_CG_Torch_Blazing");
			torch.AddComponent<BoxCollider>().enabled = false;
			torches[t++] = torch.AddComponent<ParticleSystem>();
		}
		CAdvanceRobot advance = robot.AddComponent<CAdvanceRobot>();
		Collider downline = Scene.Box("downline", Vector3.zero, Vector3.one).GetComponent<Collider>();
		Collider upline = Scene.Box("upline", Vector3.zero, Vector3.one).GetComponent<Collider>();

		Host.RunFrames(2);
		// It starts moving down on its own within the first frames.
		Assert.True(bottom.transform.position.y < 0);
		Host.Send(bottom.gameObject, "OnTriggerStay", downline);
		Assert.Equal(4f, bottom.transform.position.x);
		float low = bottom.transform.position.y;
		Host.RunFrames(2);
		Assert.True(bottom.transform.position.y > low);
		// upline activates the robot: both torches light, the first torch's collider is enabled,
		// and the bottom holds its height.
		Host.Send(bottom.gameObject, "OnTriggerStay", upline);
		Assert.True(advance.getactive());
		float top = bottom.transform.position.y;
		Assert.True(Host.RunUntil(() => torches[0].isPlaying && torches[1].isPlaying));
		Assert.True(torches[0].GetComponent<BoxCollider>().enabled);
		Host.RunFrames(3);
		Assert.Equal(top, bottom.transform.position.y);
		// When the robot goes inactive the bottom sinks and the torches stop.
		Assert.True(Host.RunUntil(() => !advance.getactive(), 15000));
		Host.RunFrames(2);
		Assert.True(bottom.transform.position.y < top);
		Assert.False(torches[1].isPlaying);

		// A second down and up cycle lights the torches again.
		Host.Send(bottom.gameObject, "OnTriggerStay", downline);
		Host.Send(bottom.gameObject, "OnTriggerStay", upline);
		Assert.True(Host.RunUntil(() => torches[0].isPlaying));
		GameObject fire = Body("Fire", Vector3.zero);
		fire.AddComponent<CFireReset>();
		// A CFireReset body puts out the torches, switches to PowerOff and is sent along +z; a
		// frame later the whole root is inactive.
		Host.Send(robot, "OnCollisionEnter", new Collision(fire));
		Assert.False(torches[0].isPlaying);
		Assert.Same(anim.GetClip("PowerOff"), anim.clip);
		Assert.True(fire.rigidbody.velocity.z > 0);
		Host.RunFrames(1);
		Assert.False(bottom.transform.root.gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RemovalGadgetsTakeWhatTheyShould()
	{
		CCharacterController runner = Runner(new Vector3(-20, 0, 0));
		Camera camera = Scene.Camera("Main", new Vector3(0, 0, -10), "MainCamera");
		GameObject hole = Scene.Make<CDropHole>("Hole").gameObject;
		GameObject fallen = Body("Fallen", Vector3.zero);
		// CDropHole removes a plain body that falls in but keeps the runner.
		Host.Send(hole, "OnCollisionEnter", new Collision(fallen));
		Host.Send(hole, "OnCollisionEnter", new Collision(runner.gameObject));
		GameObject group = Scene.Make<CDestroyTrigger>("Group/Trigger").transform.parent.gameObject;
		// A plain collider entering does not remove Group; only the runner's entry later does.
		Host.Send(group.transform.FindChild("Trigger").gameObject, "OnTriggerEnter", fallen.GetComponent<Collider>());
		// CAutoClearChild keeps its object while the child particle system plays, and it goes
		// after the Stop.
		GameObject effect = Scene.Make<CAutoClearChild>("Effect").gameObject;
		ParticleSystem electric = Scene.Make<ParticleSystem>("Effect/Electric1");
		electric.Play();
		GameObject crate = Scene.Make("Crate");
		crate.transform.position = new Vector3(1, 3, 0);
		GameObject shadow = Scene.Make("Crate/Shadow");
		Scene.Make<CCalculatorShadow>("Crate/Calc");
		// The ground's top is at y -0.5, and the shadow is expected to land 0.01 above it.
		Scene.Box("Ground", new Vector3(1, -1, 0), new Vector3(4, 1, 4));
		Host.RunFrames(2);
		// Unity reports destroyed objects as equal to null, which is how removal is checked.
		Assert.True(fallen == null);
		Assert.True(runner != null && group != null && effect != null);
		Assert.Equal(-0.49f, shadow.transform.position.y, 4);

		Host.Send(group.transform.FindChild("Trigger").gameObject, "OnTriggerEnter", runner.collider);
		electric.Stop();
		// Moved to z 15, the crate is expected to be removed.
		crate.transform.position = new Vector3(1, 3, 15);
		Host.RunFrames(2);
		Assert.True(group == null && effect == null && crate == null);
		Assert.True(runner != null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TimeoutCountsOnlyUnpausedTime()
	{
		CCharacterController runner = Runner(new Vector3(-20, 0, 0));
		CTimeoutScripts timeout = Scene.Make<CTimeoutScripts>("Floor");
		timeout.timer = 1;
		Host.RunFrames(1);
		Host.Send(timeout.gameObject, "OnCollisionEnter", new Collision(runner.gameObject));
		Host.RunFor(100);
		// Only the 100 run before isdone goes false counts toward timer 1. The floor survives the
		// 1500 after that, and three frames after isdone returns, before it is finally removed.
		CUVAni.Instance.isdone = false;
		Host.RunFor(1500);
		Assert.True(timeout != null);
		CUVAni.Instance.isdone = true;
		Host.RunFrames(3);
		Assert.True(timeout != null);
		Assert.True(Host.RunUntil(() => timeout == null));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EmoticonShowsOnEntryHidesOnTheNextAndKeepsItsTimeOverAPause()
	{
		CCharacterController runner = Runner(new Vector3(-20, 0, 0));
		GameObject emoticon = Scene.Make("Player/emoticon");
		emoticon.AddComponent<MeshRenderer>();
		emoticon.AddComponent<CEmotion>();
		emoticon.SetActive(false);
		CEmoticonTrigger first = Scene.Make<CEmoticonTrigger>("First");
		// With emoticon 8 the renderer's offset x is expected to be 2/6.
		first.emoticon = 8;
		GameObject start = Scene.Make("First/start");
		Scene.Make("Second/start");
		GameObject second = Scene.Make<CEmoticonTrigger>("Second").gameObject;
		Host.RunFrames(1);

		// First entry shows the emoticon and hides First/start; a second entry hides it, and a
		// frame later the trigger is destroyed.
		Host.Send(first.gameObject, "OnTriggerEnter", runner.collider);
		Assert.True(emoticon.activeSelf);
		Assert.False(start.activeSelf);
		Assert.Equal(2f / 6, emoticon.GetComponent<MeshRenderer>().material.mainTextureOffset.x, 4);
		Host.RunFrames(2);
		Host.Send(first.gameObject, "OnTriggerEnter", runner.collider);
		Assert.False(emoticon.activeSelf);
		Host.RunFrames(1);
		Assert.True(first == null);

		Host.Send(second, "OnTriggerEnter", runner.collider);
		// Milliseconds taken from DateTime ticks, 10000 ticks each.
		long shown = DateTime.Now.Ticks / 10000;
		Assert.True(emoticon.activeSelf);
		Host.RunFor(1000);
		// Expects the second emoticon to hide after 8000 ms of unpaused time: what is left after
		// the first 1000 must run after resume, allowing 300 early to 1000 late.
		long left = 8000 - (DateTime.Now.Ticks / 10000 - shown);
		CUVAni.Instance.pause();
		Host.RunFor(1000);
		CUVAni.Instance.resume();
		long resumed = DateTime.Now.Ticks / 10000;
		Assert.True(Host.RunUntil(() => !emoticon.activeSelf, 15000));
		Assert.InRange(DateTime.Now.Ticks / 10000 - resumed, left - 300, left + 1000);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SmallVisualHelpersDoWhatTheirCodeSays()
	{
		Scene.Camera("Main", new Vector3(0, 0, -10), "MainCamera");
		Camera uicam = Scene.Camera("Uicam", new Vector3(0, 0, -50));
		CArrowOffset arrow = Scene.Make<CArrowOffset>("Arrow");
		Mesh arrowMesh = Quad(arrow.gameObject);
		arrow.transform.localPosition = new Vector3(0, 1, 0);
		arrow.offset = 50;
		CBillboard billboard = Scene.Make<CBillboard>("Sign");
		billboard.transform.position = new Vector3(0, 0, 5);
		CRotationAni spinner = Scene.Make<CRotationAni>("Spinner");
		spinner.speed = 5;
		GameObject gray = Scene.Make("Gray");
		// Two materials, so the GrayScale shader is expected on each.
		gray.AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material() };
		gray.AddComponent<CColorGrayScale>();
		CUIPoistion fixedPlace = Scene.Make<CUIPoistion>("Fixed");
		fixedPlace.position = new Vector3(3, 4, 0);
		CScrollScripts list = Scene.Make<CScrollScripts>("List");
		for (int i = 0; i < 7; i++) Scene.Make("List/row" + i);
		GameObject weapon = Scene.Make("Weapon");
		// The weapon's uv becomes the single entry (0, 0.25), which the first frame's console
		// output must contain.
		Quad(weapon).uv = new Vector2[] { new Vector2(0, 0.25f) };
		weapon.AddComponent<CTraceWeapon>();

		// Console output is captured for one frame and restored in finally even if the frame
		// throws.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { Host.RunFrames(1); }
		finally { Console.SetOut(console); }
		Assert.Contains("0 0.25", log.ToString());
		Assert.Contains("3 1 1", log.ToString());
		// With offset 50, uv[0].y and vertex 2's y are both 0.5 after one frame.
		Assert.Equal(0.5f, arrowMesh.uv[0].y, 4);
		Assert.Equal(0.5f, arrowMesh.vertices[2].y, 4);
		// The sign at z 5 turns its forward to -z, toward the main camera at z -10.
		Assert.Equal(new Vector3(0, 0, -1), billboard.transform.forward);
		Assert.Equal(5f, spinner.transform.eulerAngles.z, 3);
		Assert.All(gray.GetComponent<MeshRenderer>().materials, m => Assert.Equal("GrayScale", m.shader.name));
		Assert.Equal(new Vector3(3, 4, 0), fixedPlace.transform.position);

		// Moved off its place, the object is put back at position (3, 4, 0) by the frames that
		// follow.
		fixedPlace.transform.position = new Vector3(3, 4.5f, 0);
		// Dragging on uicam with Fire1 held: the pointer from 0 to 1 scrolls the list to 1.5, and
		// from 4 to 5 takes it to 3.6. Moving after release leaves it there.
		Scene.Point(uicam, new Vector3(0, 0, 0));
		Input.Press("Fire1");
		Host.Frame();
		Scene.Point(uicam, new Vector3(0, 1, 0));
		Host.Frame();
		Assert.Equal(1.5f, list.transform.localPosition.y, 3);
		Assert.Equal(new Vector3(3, 4, 0), fixedPlace.transform.position);
		Scene.Point(uicam, new Vector3(0, 4, 0));
		Host.Frame();
		Scene.Point(uicam, new Vector3(0, 5, 0));
		Host.Frame();
		Assert.Equal(3.6f, list.transform.localPosition.y, 3);
		Input.Release("Fire1");
		Host.Frame();
		Scene.Point(uicam, new Vector3(0, 0, 0));
		Host.Frame();
		Assert.Equal(3.6f, list.transform.localPosition.y, 3);

		// The arrow bobs: its local y starts at 1, goes down to 0 or below, then comes back to
		// exactly 2.
		Assert.True(Host.RunUntil(() => arrow.transform.localPosition.y <= 0));
		Assert.True(Host.RunUntil(() => arrow.transform.localPosition.y == 2));
		Assert.Empty(Host.Errors);
	}
}
