/*
 * Drives the player of an auto-running side-scroller, moving it each frame by elapsed
 * milliseconds. It switches between running, item flight, pogo riding, reserve-fever flight and
 * riding a fever robot. Item and trigger methods, collision callbacks and the out-of-view check in
 * LateUpdate set shared flags such as isstop, flystate, isfeaver and reset, which Update then
 * reads. All timers are millisecond stamps taken from DateTime ticks divided by 10000. Once reset
 * is set, Update stops normal movement and waits for the death animation before showing the normal
 * or hard-mode result panel.
 */
using UnityEngine;

public class CCharacterController : MonoBehaviour {
	/// <summary>
	/// Base run speed. playerspeed drifts away from it under boosts, trips and slowdowns and is
	/// pulled back to it.
	/// </summary>
	public  float  	speed = 0.015f;
	/// <summary>
	/// Every horizontal move is Vector3.left * gamedir, so 1 moves toward negative world x and -1
	/// toward positive x. changedir flips the sign.
	/// </summary>
	public  int  	gamedir = 1; 			//1 : right, -1 : left
	private float 	pogo_y = 117;
	private float 	prevdistance = 2.365f;
	private float 	controllspeed = 0.03f;
	private static CCharacterController _instance;
	
	public float 	controll_y = 0;
	
	public bool 	isdownspeed = false;
	public bool 	isstop = false;
	public bool 	reset = false;
	public bool 	ispick	= false;
	public bool 	centercamera = false;
	public bool 	isjumping = false;
	public bool 	isfalloff = false;
	public bool 	istrip = false;
	public bool 	isboosting = false;
	public bool 	iscontroll = false;
	/// <summary>
	/// 0 when not item-flying, otherwise the flytype (1–3) passed to setFly.
	/// </summary>
	public int 		flystate = 0;
	/// <summary>
	/// Millisecond stamp at which item flight ends in Update.
	/// </summary>
	private double 	flytimer = 0;
	/// <summary>
	/// Chooses the reset handling: 0 waits on a death animation and then shows results, 1 follows
	/// the pusher.
	/// </summary>
	public int 		directstate = 0;
	public double 	triptime = 0;
	public double 	boosttimer = 0;
	public bool 	ispogo = false;
	/// <summary>
	/// Millisecond stamp of the last frame. It is refreshed at the end of Update and LateUpdate,
	/// and every move in Update scales by now minus this value.
	/// </summary>
	private double 	starttime;
	private double	pogotimer;
	public bool 	isfeaver = false;
	public bool 	isfixcamera	= false;
	public bool		isarcade = false;
	public bool		isarcadeend = false;
	public bool		isreservefever = false;
	public int		istutorialpause = 0;
	public float	fixcamy = 0;
	
	/// <summary>
	/// Current horizontal speed, multiplied by elapsed ms and the level factor for each frame's
	/// displacement.
	/// </summary>
	public float  	playerspeed;
	public  int  	dir = 1;
	
	private double ptimer;
	/// <summary>
	/// Millisecond stamp set 2000 ms after a fall-off. Update's reset branch shows results only
	/// after it passes.
	/// </summary>
	private double fallofftimer;
	
	/// <summary>
	/// Flight props in setFly order: 0 balloon, 1 propeller, 2 jetpack. setFly picks index
	/// flytype-1.
	/// </summary>
	private GameObject[] extraobject = new GameObject[3];
	
	/// <summary>
	/// While this millisecond stamp is in the future, Update skips movement and forces the player
	/// out of fever mode back to running.
	/// </summary>
	public double nonechecktime = 0;
	
	protected Ray ray;
	protected RaycastHit hit;
	
	private Ray downpoint;
	private Ray uppoint;
	
	private RaycastHit downhit;
	private RaycastHit uphit;
	
	/// <summary>
	/// World x where distance measuring restarts, set in Awake and by changedir.
	/// </summary>
	public float checkpoint 	= 0;
	/// <summary>
	/// Distance covered across direction changes: prevdist plus the x distance from checkpoint.
	/// </summary>
	public float playdistance 	= 0;
	

	/// <summary>
	/// Flight may be cut short by a BackgoundBox collision only 500 ms after setFly, which stops
	/// the start of flight from ending it at once.
	/// </summary>
	private double flyitemchecktimer = 0;

	private bool istouch;
	/// <summary>
	/// Set when any flight ends and cleared on the next collision. While set, Update adds a small
	/// drift and a lift force.
	/// </summary>
	private bool isendfly = false;
	private float prevx = 0;
	private float targetx = 0;
	/// <summary>
	/// Height target during reserve-fever flight, re-aimed at surface hit point plus limit_fly_y.
	/// </summary>
	private float fly_y = 0;
	/// <summary>
	/// Height above origin_y, or above the surface for reserve fever, that the current flight
	/// keeps.
	/// </summary>
	private float limit_fly_y = 0;
	private float prev_limit_fly_y = 0;
	private float nextposy = 0;
	/// <summary>
	/// Last ground height under the shadow, reused when the ray hits nothing or hits a falloff
	/// object.
	/// </summary>
	private float prevshadow = 0;
	private float origin_y = 0;
	
	public float prevdist = 0;
	/// <summary>
	/// Count of SawTooth objects touched at once. It goes up on collision enter and down on exit,
	/// and reaching 3 triggers reset.
	/// </summary>
	private int sawtooth = 0;
	private bool isrotate = false;
	private bool iswaitfever = false;
	
	AnimationState ani;
	AnimationClip idle;
	AnimationClip run;
	
	GameObject uicamera;
	GameObject ui;
	GameObject shadow;
	GameObject flypoint;
	GameObject riding;
	public GameObject pusher;
	
	AudioSource[] audioclips;
	
	/// <summary>
	/// Runs before Start. It records the spawn x as the first checkpoint and restores a saved
	/// position when one is pending.
	/// </summary>
	void Awake( ) {
		checkpoint = transform.position.x;
		if (CReloadScripts.Instance.isOnSave) {
			transform.position = CReloadScripts.Instance.savepos;
		}
		// Only on the first life in hard mode does the spawn x become the run's start x.
		if (CReloadScripts.Instance.diecount <= 0 && CNetWork.Instance.ismodehard) {
			CReloadScripts.Instance.startx = transform.position.x;
		}
	}
	
	// Use this for initialization
	void Start () {
		// The level start x is taken only on the first life, so retries keep the original start
		// for the progress display.
		if (CReloadScripts.Instance.diecount <= 0)
			CUVAni.Instance.startposx = transform.position.x;
		
		idle = animation.GetClip("Idle");
		run = animation.GetClip("Player_Run");
		// Run animation gets faster with level. For example, level 2 gives +0.5 + 0.5 = +1.0
		// playback speed.
		animation["Player_Run"].speed += 0.5f + (CLevelScripts.Instance.level * 0.25f);
		
		starttime = System.DateTime.Now.Ticks/10000;
		// Mass grows with level, so level 2 gives 1 + 8 = 9.
		rigidbody.mass = 1 + (CLevelScripts.Instance.level * 4);
		
		extraobject[0] = transform.FindChild("Balloon").gameObject;
		extraobject[1] = transform.FindChild("Prop_Booster").gameObject;
		extraobject[2] = transform.FindChild("JetPack").gameObject;
		
		shadow = transform.FindChild("Shadow").gameObject;
		flypoint = transform.FindChild("FlyPointac").gameObject;
		
		ani = animation["Player_Run"];
		
		ui = GameObject.Find("UI");
		uicamera = GameObject.Find("Uicam").gameObject;
		
		// Shadow ray points straight down. Update moves its origin to ShadowPoint each frame.
		ray.origin = transform.position;
		ray.direction = Vector3.down;

		
		downpoint.direction = Vector3.down;
		uppoint.direction = Vector3.up;
		
		ray.origin = transform.position;
		ray.direction = Vector3.down;
		audioclips = GetComponents<AudioSource>();
		
		
		//====계산 및 최종 배치==============================================
		CSaveDisplay[] objs = FindObjectsOfType(typeof(CSaveDisplay)) as CSaveDisplay[];
		float startx = transform.position.x;
		int savei = 0;
		int backi = -1;
		float endx = 0;
		
		if (CReloadScripts.Instance.isOnSave) {
			transform.position = CReloadScripts.Instance.savepos;
		} else {
			// Without a pending save, a positive savenumber moves the player to the RetryPosition
			// of the matching save display for this stage. It lights that display and puts the
			// camera 6 units to one side.
			if (CNetWork.Instance.savenumber > 0) {
				for (int i = 0 ; i < objs.Length ; i++) {
					if (objs[i].saveNumber == CNetWork.Instance.savenumber && objs[i].name.Equals(CNetWork.Instance.stagename)) {
						savei = i;
						startx = objs[i].transform.FindChild("RetryPosition").position.x;
						transform.position = new Vector3(objs[i].transform.FindChild("RetryPosition").position.x,
							objs[i].transform.FindChild("RetryPosition").position.y, 6.0f);
						objs[i].transform.FindChild("Neon_TurnOff").gameObject.SetActive(true);
						objs[i].transform.FindChild("Neon_TurnOff").GetComponent<Sprite>().isActive = true;
						objs[i].transform.FindChild("Neon_TurnOn").gameObject.SetActive(false);
						// The camera height here uses the camtoplayer value from earlier play,
						// because it is recomputed from the camera just below.
						Camera.main.transform.position = new Vector3(
							objs[i].transform.FindChild("RetryPosition").position.x - 6.0f, GameObject.Find("Player").transform.position.y + CNetWork.Instance.camtoplayer,
							Camera.main.transform.position.z);
						Camera.main.GetComponent<CMainOpenScene>().savepoint(objs[i].transform.FindChild("RetryPosition").position);
					}
				}
			}
		}
		for (int i = 0 ; i < objs.Length ; i++) {
			if (objs[i].saveNumber == CNetWork.Instance.savenumber+1 && objs[i].name.Equals(CNetWork.Instance.stagename)) {
				backi = i;
			}
		}
		
		CGameEndPoint ends = FindObjectOfType(typeof(CGameEndPoint)) as CGameEndPoint;
		// Expects exactly one CGameEndPoint in the scene. Its x is the goal for the progress
		// display.
		endx = ends.transform.position.x;
		GameObject.Find("UI").transform.FindChild("omega").GetComponent<CDisplayNavy>().setdistance(CUVAni.Instance.startposx, endx);
		playerspeed = speed;
		//----------------------------------------------------------------------
		//카메라 기본
		CNetWork.Instance.camtoplayer = Camera.main.transform.position.y - transform.position.y;
		if (CNetWork.Instance.camtoplayer < 18) {
			CNetWork.Instance.camtoplayer = 18;
		}
		
		
		if (QualitySettings.vSyncCount != 2) 
			QualitySettings.vSyncCount = 2;
		AudioSource[] backsounds = GetComponents<AudioSource>();
		
		// With sound turned off, every AudioSource on the player is muted.
		if (!CNetWork.Instance.sound) {
			for (int i = 0 ; i < backsounds.Length ; i++) {
				backsounds[i].mute = true;
			}
		}
	}
	
	void Update( ) {
		// While riding the fever robot the body is kinematic, stopped and glued to the riding seat
		// each frame.
		if (isfeaver) {
			rigidbody.isKinematic = true;
			isstop = true;
			playerspeed = 0;
			transform.position = riding.transform.position;
		}
		// For example, prevdist 50, checkpoint -50 and x -30 give 50 + 20 = 70.
		playdistance = prevdist + Mathf.Abs(checkpoint - transform.position.x);
		
		bool checkanipause = false;
		
		// Death and result handling. It returns early while the matching death animation still
		// runs, so nothing below moves that frame.
		if (reset) {
			
			CUVAni.Instance.isdone = false;
			if (directstate == 0) {
				// Crash death: results wait until the crashed model's animation stops.
				if (transform.FindChild("Unit_RobotA01_Crashed").gameObject.activeInHierarchy) {
					if (transform.FindChild("Unit_RobotA01_Crashed").animation.isPlaying)
						return;
					int golds = 0;
					golds+=CReloadScripts.Instance.addgolds;
					if (!CNetWork.Instance.ismodehard) {
						ui.transform.FindChild("result").gameObject.SetActive(true);
						ui.transform.FindChild("result").transform.FindChild("items").GetComponent<CBoostItemManage>().retry();
					} else {
						ui.transform.FindChild("hresult").gameObject.SetActive(true);
						ui.transform.FindChild("hresult").transform.FindChild("items").GetComponent<CBoostItemManage>().retry();
					}
				} else if (transform.FindChild("Unit_RobotA01_FallOff").gameObject.activeInHierarchy) {
					// Fall-off death: results wait 2000 ms after the fall started.
					if (fallofftimer > System.DateTime.Now.Ticks/10000)
						return;
					int golds = 0;
					golds+=CReloadScripts.Instance.addgolds;
					if (!CNetWork.Instance.ismodehard) {
						ui.transform.FindChild("result").gameObject.SetActive(true);
						ui.transform.FindChild("result").transform.FindChild("items").GetComponent<CBoostItemManage>().retry();
					} else {
						ui.transform.FindChild("hresult").gameObject.SetActive(true);
						ui.transform.FindChild("hresult").transform.FindChild("items").GetComponent<CBoostItemManage>().retry();
					}
				} else if (transform.FindChild("Uint_RobotA01_BurnDie").gameObject.activeInHierarchy) {
					// Burn death: results wait until that model has at most one child left.
					if (transform.FindChild("Uint_RobotA01_BurnDie").childCount > 1)
						return;
					int golds = 0;
					golds+=CReloadScripts.Instance.addgolds;
					if (!CNetWork.Instance.ismodehard) {
						ui.transform.FindChild("result").gameObject.SetActive(true);
						ui.transform.FindChild("result").transform.FindChild("items").GetComponent<CBoostItemManage>().retry();
					} else {
						ui.transform.FindChild("hresult").gameObject.SetActive(true);
						ui.transform.FindChild("hresult").transform.FindChild("items").GetComponent<CBoostItemManage>().retry();
					}
				} else if (!ui.transform.FindChild("result").gameObject.activeInHierarchy && !CNetWork.Instance.ismodehard ) {
					int golds = 0;
					golds+=CReloadScripts.Instance.addgolds;
					ui.transform.FindChild("result").gameObject.SetActive(true);
					ui.transform.FindChild("result").transform.FindChild("items").GetComponent<CBoostItemManage>().retry();
				} else if (!ui.transform.FindChild("hresult").gameObject.activeInHierarchy && CNetWork.Instance.ismodehard) {
					int golds = 0;
					golds+=CReloadScripts.Instance.addgolds;
					ui.transform.FindChild("hresult").gameObject.SetActive(true);
					ui.transform.FindChild("hresult").transform.FindChild("items").GetComponent<CBoostItemManage>().retry();
				}
			} else if (directstate == 1) {
				if (pusher.GetComponent<CTriggerPressnPush>().isdirecting) {
					transform.position = pusher.transform.position + Vector3.down*6;
				} else {
					if (!isrotate)
					{
						transform.FindChild("Unit_RobotA01_Pressed").rotation = Quaternion.identity;
						transform.FindChild("Unit_RobotA01_Pressed").Rotate(-90,90,0);
						isrotate = true;
						GetComponent<BoxCollider>().enabled = true;
					}
					transform.position += Vector3.down*0.08f*speed*(float)(System.DateTime.Now.Ticks/10000-starttime);
				}
			}
		}
		// Keeps the shadow on the ground under the player. Hits on the player itself or on falloff
		// objects don't move it to a new height.
		ray.origin = transform.FindChild("ShadowPoint").position;
		if (Physics.Raycast(ray, out hit)) {
			if (!hit.transform.tag.Equals("Player") && !hit.transform.name.Equals("falloff")) {
				shadow.transform.position = new Vector3(transform.position.x, hit.point.y + 0.01f, transform.position.z);
				prevshadow = hit.point.y + 0.01f;
			} else {
				if (hit.transform.name.Equals("falloff")) {
					shadow.transform.position = new Vector3(transform.position.x, prevshadow, transform.position.z);
				}
			}
		} else {
			shadow.transform.position = new Vector3(transform.position.x, prevshadow, transform.position.z);
		}
		
		if (istutorialpause > 0)
			CUVAni.Instance.isdone = false;
		
		// While the level animation isn't done or the tutorial is paused, movement is skipped and
		// starttime is refreshed, so no time piles up for the next move.
		if (!CUVAni.Instance.isdone) {
			checkanipause = true;
			if (audioclips[3].isPlaying) {
				audioclips[3].Pause();
			}
			starttime = System.DateTime.Now.Ticks/10000;
		}
		if (nonechecktime > System.DateTime.Now.Ticks/10000) {
			checkanipause = true;
			isfeaver = false;
			iscontroll = false;
			animation.Play("Player_Run");
			rigidbody.isKinematic = false;
			isstop = false;
			GameObject.Find("UI").transform.FindChild("fevermode").gameObject.SetActive(false);
			GameObject.Find("UI").transform.FindChild("Hud").FindChild("nonefever").gameObject.SetActive(true);
			GameObject.Find("UI").transform.FindChild("quick").gameObject.SetActive(true);
			GameObject.Find("UI").transform.FindChild("gold").gameObject.SetActive(true);
		}
		// All movement below scales by ms since starttime times (0.075 + level*0.03). At level 2
		// with speed 0.015 and a 16 ms frame, that gives 0.015 * 16 * 0.135 ≈ 0.032 units.
		if (!checkanipause) {
			CReloadScripts.Instance.endx = transform.position.x;
			// Reserve-fever flight: rays up and down from FlyPoint re-aim the height target at the
			// hit surface plus limit_fly_y. A change is made only when it differs by more than
			// 0.1, which avoids jitter.
			if (isreservefever) {
				uppoint.origin = flypoint.transform.position;
				downpoint.origin = flypoint.transform.position;
				if (Physics.Raycast(uppoint, out uphit)) {
					if (uphit.distance <= 1 && !uphit.collider.isTrigger) {
						// A body(Clone) counts as a surface only while its rigidbody is not
						// kinematic.
						if (uphit.transform.name.Equals("body(Clone)")) {
							if (!uphit.rigidbody.isKinematic) {
								if (Mathf.Abs(nextposy - uphit.point.y - limit_fly_y) > 0.1f)
									nextposy = uphit.point.y + limit_fly_y;
							}
						} else {
							if (Mathf.Abs(nextposy - uphit.point.y - limit_fly_y) > 0.1f)
								nextposy = uphit.point.y + limit_fly_y;
						}
					}
				}
				if (Physics.Raycast(downpoint, out downhit)) {
					if (!downhit.transform.name.Equals("falloff") && !downhit.collider.isTrigger) {
						if (downhit.transform.name.Equals("body(Clone)")) {
							if (!downhit.rigidbody.isKinematic) {
								if (Mathf.Abs(nextposy - downhit.point.y - limit_fly_y) > 0.1f)
									nextposy = downhit.point.y + limit_fly_y;
							}
						} else {
							if (Mathf.Abs(nextposy - downhit.point.y - limit_fly_y) > 0.1f)
								nextposy = downhit.point.y + limit_fly_y;
						}
					}
				}
				
				// Climbs or sinks toward nextposy, stopping within the 0.1 band.
				if (Mathf.Abs(nextposy - transform.position.y) > 0.1f) {
					if (nextposy > transform.position.y) {
						transform.position += Vector3.up * 0.05f * (float)(System.DateTime.Now.Ticks/10000 - starttime)*(0.075f + (CLevelScripts.Instance.level*0.03f));
					} else if (nextposy < transform.position.y) {
						transform.position += Vector3.down * 0.05f * (float)(System.DateTime.Now.Ticks/10000 - starttime)*(0.075f + (CLevelScripts.Instance.level*0.03f));
					}
				}
				// Reserve fever moves at triple playerspeed. At the stage end, a fixed 35 ms
				// replaces the measured frame time.
				if (!CReloadScripts.Instance.isendstage) {
					transform.position += Vector3.left * gamedir * (playerspeed*3) * (float)(System.DateTime.Now.Ticks/10000 - starttime)*(0.075f + (CLevelScripts.Instance.level*0.03f));
				} else {
					transform.position += Vector3.left * gamedir * (playerspeed*3) * 35 * (0.075f + (CLevelScripts.Instance.level*0.03f));
				}
			} else {
				// Item flight rises until limit_fly_y above the height where setFly began, while
				// moving at the speed setFly chose.
				if (flystate > 0) {
					if (transform.position.y <= origin_y + (limit_fly_y)) {
						transform.position += Vector3.up * 0.05f * (float)(System.DateTime.Now.Ticks/10000 - starttime)*(0.075f + (CLevelScripts.Instance.level*0.03f));
					}
					if (!CReloadScripts.Instance.isendstage) {
						transform.position += Vector3.left * gamedir * playerspeed * (float)(System.DateTime.Now.Ticks/10000 - starttime)*(0.075f + (CLevelScripts.Instance.level*0.03f));
					} else {
						transform.position += Vector3.left * gamedir * playerspeed * 35 * (0.075f + (CLevelScripts.Instance.level*0.03f));
					}
					// Flight time is up. This repeats endFly and also snaps the camera to the
					// player's new height.
					if (flytimer < System.DateTime.Now.Ticks/10000) {
						if (flystate == 1) {
							
							GameObject newballoom = (GameObject)GameObject.Instantiate(transform.FindChild("Balloon").FindChild("FX_CG_Balloon_Explosion").gameObject);
							newballoom.transform.parent = transform;
							newballoom.gameObject.SetActive(true);
							newballoom.transform.localPosition = new Vector3(0,2,0);
							
							
						}
						
						flystate = 0;
						isstop = false;
						playerspeed = speed;
						fly_y = 0;
						prev_limit_fly_y = 0;
						isendfly = true;
						rigidbody.useGravity = true;
						
						rigidbody.velocity = new Vector3(0,0,0);
						Camera.main.transform.position = new Vector3(Camera.main.transform.position.x,  transform.position.y + Camera.main.GetComponent<CMainOpenScene>().playerdisty-2, Camera.main.transform.position.z);
						
						for (int i = 0 ; i < 3 ; i++) {
							extraobject[i].SetActive(false);
						}
						
						animation.Play("Player_Run");

						for (int i = 0 ; i < audioclips.Length ; i++) {
							audioclips[i].Stop();
						}
						
						
					}
				}
			}
			// Just after flight a small drift and upward force soften the fall until the next
			// collision clears isendfly.
			if (isendfly) {
				if (!CReloadScripts.Instance.isendstage) {
					transform.position += Vector3.left * gamedir * 0.008f * (float)(System.DateTime.Now.Ticks/10000 - starttime)*(0.075f + (CLevelScripts.Instance.level*0.03f));
				} else {
					transform.position += Vector3.left * gamedir * 0.008f * 35 * (0.075f + (CLevelScripts.Instance.level*0.03f));
				}
				rigidbody.AddForce(0,4,0);
			}
			if (ispogo) {
				if (!CReloadScripts.Instance.isendstage) {
					transform.position += Vector3.left * gamedir * playerspeed * (float)(System.DateTime.Now.Ticks/10000 - starttime)*(0.075f + (CLevelScripts.Instance.level*0.03f));
				} else {
					transform.position += Vector3.left * gamedir * playerspeed * 35 * (0.075f + (CLevelScripts.Instance.level*0.03f));
				}
				// Pogo ends 5000 ms after pogostart. Running resumes and the stick is hidden.
				if (pogotimer < System.DateTime.Now.Ticks/10000) {
					pogo_y = 0;
					ispogo = false;
					isstop = false;
					animation.Play("Player_Run");
					transform.FindChild("pogo").gameObject.SetActive(false);
				}
			}
			// Normal running: speed modifiers apply only when not stopped, not just out of flight
			// and not in fever.
			if (!isstop && !isendfly && !isfeaver ) {
				
				if (flystate == 0) {
					for (int i = 0 ; i < extraobject.Length ; i++) {
						if (extraobject[i].activeInHierarchy)
							extraobject[i].SetActive(false);
					}
				}
				
				// Slowdown takes 0.001 off per frame while speed stays above 0.001, and slows the
				// animation to no less than about 0.25.
				if (isdownspeed) {
					if (playerspeed > 0.001f) {
						playerspeed -= 0.001f;
						if (animation["Player_Run"].speed > 0.25f) {
							animation["Player_Run"].speed -= 0.01f;
						}
					}
				}
				// A trip lowers speed until it is about half the base, then clears once triptime
				// passes.
				if (istrip) {
					if (triptime >= System.DateTime.Now.Ticks/10000){
						if (playerspeed > speed * 0.5f) {
							playerspeed -= 0.001f;
						}
						
						
					} else
						istrip = false;
					
				}
				// A boost holds double speed until boosttimer, then snaps back to base speed.
				if (isboosting) {
					if (boosttimer >= System.DateTime.Now.Ticks/10000){
						playerspeed = speed * 2.0f;
						animation["Player_Run"].speed = 2.0f;	
					} else {
						animation["Player_Run"].speed = 1.5f;
						playerspeed = speed;
						isboosting = false;
					}
				}
				
				if (isfalloff) {
					playerspeed = 0;
				}
				// With no modifier active, speed creeps back by 0.0001 per frame. Without ispick,
				// any value of 0.015 or more then snaps straight to base speed. For example, with
				// speed 0.02, 0.016 becomes 0.0161 and then 0.02.
				if (!isdownspeed && !istrip && !isboosting && !isfalloff && !iscontroll && !isjumping) {
					if (playerspeed < speed) {
						playerspeed += 0.0001f;
						if (animation["Player_Run"].speed <= 1.5f)
							animation["Player_Run"].speed += 0.01f;
					}
					else {
						playerspeed = speed;
						animation["Player_Run"].speed = 1.5f;
					}
						
					if (!ispick)
					{
						if (playerspeed < 0.015f)
							playerspeed += 0.001f;
						else
							playerspeed = speed;
					}
				}
				
				// Audio source 3 is the looping run sound. It plays only while running and is
				// paused or stopped elsewhere.
				if (!audioclips[3].isPlaying) {
					audioclips[3].Play();
				}
				if (!transform.FindChild("Fx_CG_TraceDust").gameObject.activeInHierarchy) {
					transform.FindChild("Fx_CG_TraceDust").gameObject.SetActive(true);
				}
				if (!CReloadScripts.Instance.isendstage) {
					transform.position += Vector3.left * gamedir * playerspeed * (float)(System.DateTime.Now.Ticks/10000 - starttime)*(0.075f + (CLevelScripts.Instance.level*0.03f));
				} else {
					transform.position += Vector3.left * gamedir * playerspeed * 35 * (0.075f + (CLevelScripts.Instance.level*0.03f));
				}
			} else {
				transform.FindChild("Fx_CG_TraceDust").gameObject.SetActive(false);
			}
			
			
		
		}
		starttime = System.DateTime.Now.Ticks/10000;
	}
	
	/// <summary>
	/// Runs after Update. It caps rising speed, handles tutorial pauses and detects the player
	/// leaving the camera view.
	/// </summary>
	void LateUpdate() {
		if (rigidbody.velocity.y > 10)
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, 10, rigidbody.velocity.z);
		// Tutorial pause 1 freezes the animation until a trigger's active body has no steps left.
		// Each click moves the active triggers on by one step.
		if (istutorialpause == 1) {
			animation.Stop();
			CEventOBjectTrigger[] objs = FindObjectsOfType(typeof(CEventOBjectTrigger)) as CEventOBjectTrigger[];
			for (int i = 0 ; i < objs.Length ; i++) {
				if (objs[i].transform.FindChild("body").gameObject.activeInHierarchy && objs[i].isEmptyStep()) {
					CUVAni.Instance.isdone = true;
					istutorialpause = 0;
					animation.Play();
					Destroy(objs[i].gameObject);
				}
			}
			
			if (Input.GetButtonUp("Fire1")) {
				
				for (int i = 0 ; i < objs.Length ; i++) {
					if (objs[i].transform.FindChild("body").gameObject.activeInHierarchy && !objs[i].isEmptyStep()) {
						objs[i].nextStep();
					}
				}
			}
		} else if (istutorialpause == 3) {
			animation.Stop();
		}
		if (GameObject.Find("UI") != null) {
			if (!CUVAni.Instance.isdone && GameObject.Find("UI").transform.FindChild("Tutorial_Text").gameObject.activeInHierarchy) {
				if (Input.GetButtonUp("Fire1")) {
					CUVAni.Instance.isdone = true;
					GameObject.Find("UI").transform.FindChild("Tutorial_Text").gameObject.SetActive(false);
					GameObject.Find("UI").transform.FindChild("Title_Text").gameObject.SetActive(false);
				}
			}
			
		}

		// Leaving the view on the trailing side counts as a fall-off death, unless a level preview
		// is showing or a reset is under way.
		if (GameObject.Find("LevelPreview") == null && !reset) {
			if (Camera.main.WorldToViewportPoint(transform.position + Vector3.left).x < 0 && gamedir > 0) {
				transform.FindChild("Unit_RobotA01").gameObject.SetActive(false);
				transform.FindChild("Unit_RobotA01_FallOff").gameObject.SetActive(true);
				rigidbody.isKinematic = true;
				// Pieces of the broken model burst apart by child index mod 3: left, straight up
				// or right, all with 300 up. For example, child 4 gives 4 % 3 = 1, so straight up.
				fallofftimer = System.DateTime.Now.Ticks/10000+2000;
				for (int i = 0 ; i < transform.FindChild("Unit_RobotA01_FallOff").childCount;i ++) {
					if (i %3 == 0) {
						transform.FindChild("Unit_RobotA01_FallOff").GetChild(i).rigidbody.AddForce(-100,300,0);
					} else if (i % 3 == 1) {
						transform.FindChild("Unit_RobotA01_FallOff").GetChild(i).rigidbody.AddForce(0,300,0);
					} else {
						transform.FindChild("Unit_RobotA01_FallOff").GetChild(i).rigidbody.AddForce(100,300,0);
					}
				}
				reset = true;
			} else if (Camera.main.WorldToViewportPoint(transform.position + Vector3.right).x > 1 && gamedir < 0) {
				transform.FindChild("Unit_RobotA01").gameObject.SetActive(false);
				transform.FindChild("Unit_RobotA01_FallOff").gameObject.SetActive(true);				
				rigidbody.isKinematic = true;
				fallofftimer = System.DateTime.Now.Ticks/10000+2000;
				for (int i = 0 ; i < transform.FindChild("Unit_RobotA01_FallOff").childCount;i ++) {
					if (i %3 == 0) {
						transform.FindChild("Unit_RobotA01_FallOff").GetChild(i).rigidbody.AddForce(-100,300,0);
					} else if (i % 3 == 1) {
						transform.FindChild("Unit_RobotA01_FallOff").GetChild(i).rigidbody.AddForce(0,300,0);
					} else {
						transform.FindChild("Unit_RobotA01_FallOff").GetChild(i).rigidbody.AddForce(100,300,0);
					}
				}
				reset = true;
			}
		}
		// Refreshed here too, so the next Update measures only time since this LateUpdate.
		starttime = System.DateTime.Now.Ticks/10000;
	}
	
	/// <summary>
	/// Ends item flight at once. A balloon (flystate 1) bursts with an effect 2 units above the
	/// player. Gravity returns, props hide and all player sounds stop.
	/// </summary>
	public void endFly() {
		
		if (flystate == 1) {

			GameObject newballoom = (GameObject)GameObject.Instantiate(transform.FindChild("Balloon").FindChild("FX_CG_Balloon_Explosion").gameObject);
			newballoom.transform.parent = transform;
			newballoom.gameObject.SetActive(true);
			newballoom.transform.localPosition = new Vector3(0,2,0);
			
		}
		
		flystate = 0;
		isstop = false;
		playerspeed = speed;
		fly_y = 0;
		prev_limit_fly_y = 0;
		isendfly = true;
		rigidbody.useGravity = true;
		
		rigidbody.velocity = new Vector3(0,0,0);
		for (int i = 0 ; i < 3 ; i++) {
			extraobject[i].SetActive(false);
		}
		
		animation.Play("Player_Run");
		for (int i = 0 ; i < audioclips.Length ; i++) {
			audioclips[i].Stop();
		}
		
	}
	
	/// <summary>
	/// Changes the base speed as well as the current one. setPlaySpeed changes only the current
	/// speed, which the recovery step in Update pulls back toward base.
	/// </summary>
	public void setSpeed(float f) {
		playerspeed = f;
		speed = f;
		
	}
	
	public void setPlaySpeed(float f) {
		playerspeed = f;	
	}
	
	/// <summary>
	/// flytype selects balloon (1), propeller (2) or jetpack (3). Higher types are faster, last a shorter
	/// time and fly lower: 0.5×/5 s/5, 1.5×/4 s/4, 2×/3 s/3. Other values still stop the player and
	/// disable gravity but leave flystate at 0.
	/// </summary>
	public void setFly(int flytype) {
		isboosting = false;
		// The pickup effect is a copy of a hidden child, parented to the player.
		GameObject newitemeffect = (GameObject)GameObject.Instantiate(transform.FindChild("Fx_CG_Itemtake").gameObject);
		newitemeffect.transform.parent = transform;
		newitemeffect.transform.localPosition = new Vector3(0.5f, 0, 0);
		newitemeffect.SetActive(true);
		// The height at flight start is the base that limit_fly_y is added to in Update.
		origin_y = transform.position.y;
		isstop = true;
		rigidbody.useGravity = false;
		rigidbody.velocity = new Vector3(0,0,0);
		animation.CrossFade("Fly");
		flyitemchecktimer = System.DateTime.Now.Ticks/10000+500;
		audioclips[3].Stop();
		for (int s = 0 ; s < extraobject.Length ; s++) {
			extraobject[s].SetActive(false);
		}
		audioclips[4].Play();
		if (flytype == 1) {
			extraobject[0].SetActive(true);
			playerspeed = speed*0.5f;
			flystate = 1;
			flytimer = System.DateTime.Now.Ticks/10000 + 5000;
			limit_fly_y = 5;
			audioclips[0].Play();
		} else if (flytype == 2) {
			extraobject[1].SetActive(true);
			playerspeed = speed*1.5f;
			flystate = 2;
			flytimer = System.DateTime.Now.Ticks/10000 + 4000;
			limit_fly_y = 4;
			audioclips[1].Play();
		} else if (flytype == 3) {
			extraobject[2].SetActive(true);
			playerspeed = speed*2.0f;
			flystate = 3;
			flytimer = System.DateTime.Now.Ticks/10000 + 3000;
			limit_fly_y = 3;
			audioclips[2].Play();
		}
		
		
	}
		

	/// <summary>
	/// Clears any item flight first, then flies kinematically with the jetpack at speed 0.04. The
	/// height follows surfaces 2.5 above, through the raycasts in Update, until endReserveFever.
	/// </summary>
	public void onReserveFever() {
		GameObject newitemeffect = (GameObject)GameObject.Instantiate(transform.FindChild("Fx_CG_Itemtake").gameObject);
		newitemeffect.transform.parent = transform;
		newitemeffect.transform.localPosition = new Vector3(0.5f, 0, 0);
		newitemeffect.SetActive(true);
		endFly();
		for (int s = 0 ; s < 3 ; s++) {
			extraobject[s].SetActive(false);
		}
		animation.CrossFade("Fly");
		isreservefever = true;
		isstop = true;
		rigidbody.isKinematic = true;
		extraobject[2].SetActive(true);
		// Update triples this, so 0.04 becomes 0.12 per ms-factor unit.
		playerspeed = 0.04f;
		flystate = 0;
		limit_fly_y = 2.5f;
		audioclips[3].Stop();
		audioclips[2].Play();
	}
	
	/// <summary>
	/// Leaves reserve fever and gives control back to physics and normal running.
	/// </summary>
	public void endReserveFever() {
		flystate = 0;
		isstop = false;
		playerspeed = speed;
		fly_y = 0;
		prev_limit_fly_y = 0;
		isreservefever = false;
		rigidbody.isKinematic = false;
		rigidbody.velocity = new Vector3(0,0,0);
		for (int i = 0 ; i < 3 ; i++) {
			extraobject[i].SetActive(false);
		}
		animation.Play("Player_Run");
		for (int i = 0 ; i < audioclips.Length ; i++) {
			audioclips[i].Stop();
		}
	}
	
	/// <summary>
	/// Calls endFly first to clear any item flight, then rides the pogo stick for 5 s at 1.2×
	/// speed, lifted 1.6.
	/// </summary>
	public void pogostart() {
		endFly();
		pogotimer = System.DateTime.Now.Ticks/10000 + 5000;
		ispogo = true;
		isstop = true;
		playerspeed = speed*1.2f;
		animation.Play("PogoStick");
		// The player is raised before landing. Each later collision then stops the body and kicks
		// it up with force 100.
		transform.position += Vector3.up * 1.6f;
		transform.FindChild("pogo").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Stops running and blocks speed recovery until the next collision with a reserve object
	/// starts reserve fever.
	/// </summary>
	public void setWaitFever() {
		iswaitfever = true;
		isstop =true;
		iscontroll = true;
	}
	
	void OnTriggerEnter( Collider coll) {

		// Enemy contact kills unless in fever: the body freezes and the crashed model replaces the
		// normal one.
		if (coll.transform.tag.Equals("Enemy")) {
			if (!isfeaver) {
				rigidbody.isKinematic = true;
				transform.FindChild("Unit_RobotA01").gameObject.SetActive(false);
				transform.FindChild("Unit_RobotA01_Crashed").gameObject.SetActive(true);
				reset = true;	
			}
		}
		
		// Ends the pusher sequence only once the pusher has stopped acting.
		if (coll.name.Equals("endpoint")) {
			if (pusher != null) {
				if (directstate > 0 && !pusher.GetComponent<CTriggerPressnPush>().isdirecting) {
					directstate = 0;
				}
			}
		}
		
		if (coll.name.Equals("CraneTriggerPoint")) {
			coll.transform.root.FindChild("Body").FindChild("Dummy01").FindChild("Bone_Wire").GetComponent<CHitPresentsTrigger>().isactive = true;
		}
		
		if (coll.name.Equals("TriggerPoint"))
			coll.transform.root.FindChild("Body").gameObject.SetActive(true);
		
		// A FallOff trigger gives the same burst death as leaving the view in LateUpdate.
		if (coll.transform.tag.Equals("FallOff")) {
			transform.FindChild("Unit_RobotA01").gameObject.SetActive(false);
			transform.FindChild("Unit_RobotA01_FallOff").gameObject.SetActive(true);
			rigidbody.isKinematic = true;
			fallofftimer = System.DateTime.Now.Ticks/10000+2000;
			for (int i = 0 ; i < transform.FindChild("Unit_RobotA01_FallOff").childCount;i ++) {
				if (i %3 == 0) {
					transform.FindChild("Unit_RobotA01_FallOff").GetChild(i).rigidbody.AddForce(-100,300,0);
				} else if (i % 3 == 1) {
					transform.FindChild("Unit_RobotA01_FallOff").GetChild(i).rigidbody.AddForce(0,300,0);
				} else {
					transform.FindChild("Unit_RobotA01_FallOff").GetChild(i).rigidbody.AddForce(100,300,0);
				}
			}
			reset = true;
		}
		
		// Boarding the fever robot: the player idles at the seat, Update keeps it there, and the
		// HUD switches to fever mode.
		if (coll.name.Equals("PlayerPosition")) {
			animation.Play("Idle");
			isstop = true;
			playerspeed = 0;
			riding = coll.gameObject;
			transform.position = coll.transform.position;
			coll.transform.root.animation.Play("PowerOn");
			coll.transform.root.animation["PowerOn"].speed = 1.0f;
			isfeaver = true;
			// The seat trigger is turned off so it can't be boarded again.
			coll.collider.enabled = false;
			coll.transform.root.GetComponent<CRobonoidScript>().isactive = true;
			GameObject.Find("UI").transform.FindChild("fevermode").gameObject.SetActive(true);
			GameObject.Find("UI").transform.FindChild("Hud").FindChild("nonefever").gameObject.SetActive(false);
			GameObject.Find("UI").transform.FindChild("quick").gameObject.SetActive(false);
			GameObject.Find("UI").transform.FindChild("gold").gameObject.SetActive(false);
			audioclips[3].Stop();
			coll.transform.root.GetComponent<CRobonoidScript>().audioclips[0].Play();
		}
		// Reaching the robot's target point ends reserve-fever flight and powers the robot's aura.
		if (coll.name.Equals("FlyTargetpos")) {
			coll.collider.enabled = false;
			endReserveFever();
			coll.transform.root.FindChild("Fx_CG_Robonoid_PowerAura").gameObject.SetActive(true);
		}
	}
	
	void OnTriggerStay(Collider coll) {
		if (coll.name.Equals("endpoint")) {
			if (pusher != null) {
				if (directstate > 0 && !pusher.GetComponent<CTriggerPressnPush>().isdirecting) {
					directstate = 0;
				}
			}
		}
		// While inside these zones the camera height is pinned to the zone's y, and exit clears
		// the flags.
		if (coll.name.Equals("FixCamera")) {
			isfixcamera = true;
			fixcamy = coll.transform.position.y;
		}
		if (coll.name.Equals("CenterCamera")) {
			centercamera = true;
			fixcamy = coll.transform.position.y;
		}
	}
	
	void OnTriggerExit(Collider coll) {
		if (coll.name.Equals("FixCamera")) {
			isfixcamera = false;
		}
		if (coll.name.Equals("CenterCamera")) {
			centercamera = false;
		}
	}
	
	/// <summary>
	/// Any landing re-snaps the camera to camtoplayer above the player when the gap is outside a
	/// ±0.1 band, unless in fever or in a fixed-camera zone.
	/// </summary>
	void OnCollisionEnter(Collision coll) {
		if (!isfeaver && !isfixcamera) {
			if (Mathf.Abs(Camera.main.transform.position.y - transform.position.y) < CNetWork.Instance.camtoplayer-0.1f) {
				Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, transform.position.y + CNetWork.Instance.camtoplayer, Camera.main.transform.position.z);
			} else if (Mathf.Abs(Camera.main.transform.position.y - transform.position.y) > CNetWork.Instance.camtoplayer+0.1f) {
				Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, transform.position.y + CNetWork.Instance.camtoplayer, Camera.main.transform.position.z);
			}
		}
		// Three SawTooth contacts at the same time kill the player. The count stops changing once
		// reset is set.
		if (coll.transform.name.Equals("SawTooth") && !reset) {
			sawtooth++;
			if (sawtooth >= 3)
				reset = true;
		}
		isjumping = false;
		if (isendfly) {
			isendfly = false;
		}
		if (ispogo) {
			rigidbody.velocity = new Vector3(0,0,0);
			rigidbody.AddForce(0,100,0);
		}
		
		// Summons a fever robot and a robonoid by cloning the scene's originals 5 units above. The
		// robonoid is placed 6 units behind along gamedir, the item is removed and the player
		// waits for a reserve pickup.
		if (coll.transform.name.Equals("Item_Recall_Robonoid")) {
			
			GameObject newfeverrobo = (GameObject)GameObject.Instantiate(GameObject.Find("FeverRobo"));
			GameObject newrobonoid = (GameObject)GameObject.Instantiate(GameObject.Find("Robonoid"));
			newrobonoid.name = "Robonoid";
			newfeverrobo.transform.position = new Vector3(transform.position.x, transform.position.y + 5, 6);
			newrobonoid.transform.position = new Vector3(transform.position.x - (6 * gamedir), transform.position.y + 5, 6);
			newfeverrobo.transform.GetChild(0).rigidbody.isKinematic = false;
			newrobonoid.rigidbody.isKinematic = false;
			audioclips[5].Play();
			coll.transform.GetComponent<BoxCollider>().enabled = false;
			Destroy(coll.gameObject);
			setWaitFever();
			CEnemyA2Controller[] objs = FindObjectsOfType(typeof(CEnemyA2Controller)) as CEnemyA2Controller[];
			for (int i = 0 ; i < objs.Length ; i++) {
				if (objs[i].isactive)
					objs[i].flopedown();
			}
		}
		
		if (iswaitfever) {
			if (coll.transform.name.Equals("reserve")) {
				onReserveFever();
				Destroy(coll.gameObject);
			}
		}
		if (coll.transform.tag.Equals("Enemy")) {
			if (!isfeaver) {
				rigidbody.isKinematic = true;
				transform.FindChild("Unit_RobotA01").gameObject.SetActive(false);
				transform.FindChild("Unit_RobotA01_Crashed").gameObject.SetActive(true);
				reset = true;	
			}
		}
		// Hitting background geometry while flying ends flight, but only after the 500 ms grace
		// period set in setFly.
		if (coll.transform.tag.Equals("BackgoundBox") && flystate > 0) {
			if (System.DateTime.Now.Ticks/10000 > flyitemchecktimer) {
				endFly();
			}
		}
	}
	
	void OnCollisionStay(Collision coll) {
		
	}
	
	void OnCollisionExit(Collision coll) {
		if (coll.transform.name.Equals("SawTooth") &&!reset) {
			sawtooth--;
		}
	}
	
	
	
	/// <summary>
	/// Turns the player around at world x. The distance so far is banked in prevdist, so
	/// playdistance keeps growing from the new checkpoint.
	/// </summary>
	public void changedir(float x) {
		transform.Rotate(0,180,0);
		gamedir *=-1;
		prevdist = playdistance;
		checkpoint = x;
	}
	
	private Vector3 GetMousePosition()
	{
		// The first touch wins over the mouse when any touch is present.
		if (Input.touchCount > 0)
			return Input.GetTouch(0).position;
		return Input.mousePosition;
	}
	
	private Vector3 GetWorldMousePosition()
	{
		Vector3 mousePos = GetMousePosition();
		Vector3 playerPos = transform.position;
		// Projects the pointer onto a plane 6 units in front of the camera.
		return Camera.main.ScreenToWorldPoint(new Vector3
			(mousePos.x, mousePos.y, 6));
	}
	
}
