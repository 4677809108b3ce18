/*
 * Drives a moving platform. Each frame Update steps it along dir and, while it carries the player,
 * moves the player by the same offset. Trigger callbacks on TriggerCheckPoint objects turn it by
 * their names; without a rider each turn spends one of repeatc and starts a waittime pause.
 * Collision callbacks board a player standing on the stopped lift, and LateUpdate or the endpoint
 * checkpoint let the player go. The on and off overrides take a switch colour that starts, stops
 * or reverses the lift.
 */
using UnityEngine;

public class CLiftScripts : CTriggerConstruct {
/// <summary>
/// isonplayer marks a ride in progress, isactive blocks a second boarding until LateUpdate releases
/// the player, and isarcadeend latches the one-time turn toward endpoint.
/// </summary>
private bool isonplayer, ismoving, ridingplayer, isarcadeend;
	public bool islanding;
	private bool isactive;
	public float waittime = 3f;
	private Vector3 dir, startpos;
	private int repeatc;
	/// <summary>
	/// Both hold millisecond times from DateTime ticks divided by 10000: Update moves only after
	/// waittimer, and OnTriggerStay turns a riderless lift only after checktimer.
	/// </summary>
	private double checktimer, waittimer;
	public bool ismissingleg;
	private Vector3 prevpos;
	/// <summary>
	/// ads[0] loops while the lift moves and ads[1] plays when it reaches endpoint with the player;
	/// pads are the player's sources, and pads[3] is stopped on boarding and played on release.
	/// </summary>
	private AudioSource[] ads, pads;
	/// <summary>
	/// Set while the carried player touches the lift, cleared when the player leaves by more than 1
	/// unit in x; LateUpdate releases the player when it is false.
	/// </summary>
	private bool onplayer;
	// Use this for initialization
	void Start () {
		timestamp = System.DateTime.Now.Ticks / 10000;
		// Checkpoint turns are ignored for the first 100 ms, and again for 100 ms after each turn
		// and its pause.
		checktimer = System.DateTime.Now.Ticks / 10000 + 100;
		// waittimer starts at 0, so an isauto lift moves from the first unpaused frame.
		ismoving = isauto;
		dir = direction;
		repeatc = repeatcount;
		startpos = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
		prevpos = startpos;
		ads = GetComponents<AudioSource> ();
		pads = GameObject.Find ("Player").GetComponents<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		bool ispause = false;
		
		// ispause is true while CUVAni has not finished, and the lift only runs when ispause is
		// false, so it stays still during that animation, except on level 1.
		if (CUVAni.Instance.isdone == false) {
			ispause = true;
		}
		
		if (Application.loadedLevel == 1) {
			ispause = false;
		}	
		
		if (!ispause) {
		if (ismoving) {
				if (System.DateTime.Now.Ticks / 10000 > waittimer) {
					if(!ads[0].isPlaying){
						ads[0].Play();
					}
					// A fixed step per frame, not scaled by elapsed time: speed 0.01 and dir
					// (1,0,0) move 0.35 units each frame.
					transform.position += dir * speed * 35;
					
					if (isonplayer) {
						// When the player's controller reports isarcadeend during a ride, the lift
						// turns once toward the root's endpoint child, normalized so the step
						// length stays speed * 35; the latch also makes later Green switches
						// ignore it.
						if(GameObject.Find("Player").GetComponent <CCharacterController>().isarcadeend && !isarcadeend){
							isarcadeend = true;
							dir = transform.root.FindChild("endpoint").position - transform.position;
							dir.Normalize();
						}
						// The player gets the same offset, with any updated dir, so both stay
						// together without parenting.
						GameObject.Find ("Player").transform.position += dir * speed * 35;
					}
				}
			}
		}
		
		timestamp = System.DateTime.Now.Ticks / 10000;
	}
	
	void LateUpdate () {
		// LateUpdate runs after this frame's collision callbacks, so a player who walked off is
		// let go here, undoing the boarding done in OnCollisionStay; clearing isactive allows a
		// later boarding.
		if (!onplayer) {
			if (isonplayer==true && isactive==true) {
				isactive = false;
				isonplayer = false;
				ismoving = false;
				//leay player from this platform
				GameObject.Find ("Player").GetComponent<CCharacterController> ().playerspeed = 0.016f;
				GameObject.Find ("Player").GetComponent<CCharacterController> ().isstop = false;
				GameObject.Find ("Player").rigidbody.velocity = new Vector3 (0, 0, 0);
				GameObject.Find ("Player").animation.Play ("Player_Run");
				pads [3].Play ();
				transform.parent.FindChild ("Switch_UI").gameObject.SetActive(false);
			}
		}
	}
	private void reset(){
		
	}
	public override bool isOn(){return ismoving;}
	/// <summary>
	/// Yellow reverses x and Green reverses y, each also starting the lift, so dir (1,1,0) becomes
	/// (-1,1,0) on Yellow; Blue starts and Red stops. off differs only in that Blue stops.
	/// </summary>
	public override void on(string switchcolor){
		
				if (switchcolor.Equals ("Yellow")) {
						ismoving = true;
						dir.x *= -1;
				}
				if (switchcolor.Equals ("Green") && !isarcadeend) {
						ismoving = true;
						dir.y *= -1;
				}
				if (switchcolor.Equals ("Blue")){
						ismoving = true;
				}
				if (switchcolor.Equals ("Red")){
						ismoving = false;
				}
	}
	public override void off(string switchcolor){
				if (switchcolor.Equals ("Yellow")) {
						ismoving = true;
						dir.x *= -1;
				}
				if (switchcolor.Equals ("Green") && !isarcadeend) {
						ismoving = true;
						dir.y *= -1;
				}
				if (switchcolor.Equals ("Blue")){
					
						ismoving = false;
					
				}
				if (switchcolor.Equals ("Red")){
						ismoving = false;
				}
	}
	
	/// <summary>
	/// Each name assigns fixed values, so the rider block below can run on every physics step
	/// inside a checkpoint without drifting.
	/// </summary>
	void OnTriggerStay(Collider coll){
		//dir change
		if (coll.tag.Equals ("TriggerCheckPoint")&&!isonplayer&&repeatc>0) {
					if(checktimer < System.DateTime.Now.Ticks/10000 ){
							if(coll.name.Equals ("left")){
									dir.x = 1;
							}
							else if(coll.name.Equals ("right")){
									dir.x = -1;
							}
							else if(coll.name.Equals ("up")){
									dir.y = 1;
							}
							else if(coll.name.Equals ("down")){
									dir.y = -1;
							}
							else if(coll.name.Equals ("in")){
									dir.z = -1;
							}
							else if(coll.name.Equals ("out")){
									dir.z = 1;
							}
							else if(coll.name.Equals ("leftanddown")){
									dir.x = 1;
									dir.y = -1;
							}
							else if(coll.name.Equals ("rightanddown")){
									dir.x = -1;
									dir.y = -1;
							}
							else if(coll.name.Equals ("leftandup")){
									dir.x = 1;
									dir.y = 1;
							}
							else if(coll.name.Equals ("rightandup")){
									dir.x = -1;
									dir.y = 1;
							}
							// A repeatcount of 900 or more never spends turns, so the lift patrols
							// without end; below it, repeatcount 2 allows two turns and the next
							// checkpoint entered stops the lift.
							if(repeatcount < 900){
								repeatc--;
							}
							checktimer = System.DateTime.Now.Ticks/10000 + 100;
					}
				
			}
		
		if(coll.tag.Equals ("TriggerCheckPoint")&&isonplayer){
			if(coll.name.Equals ("left")){
						dir.x = 1;
				}
				else if(coll.name.Equals ("right")){
						dir.x = -1;
			}
			else if(coll.name.Equals ("up")){
					dir.y = 1;
			}
			else if(coll.name.Equals ("down")){
					dir.y = -1;
			}
			else if(coll.name.Equals ("in")){
					dir.z = -1;
			}
			else if(coll.name.Equals ("out")){
					dir.z = 1;
			}
			else if(coll.name.Equals ("leftanddown")){
					dir.x = 1;
					dir.y = -1;
			}
			else if(coll.name.Equals ("rightanddown")){
					dir.x = -1;
					dir.y = -1;
			}
			else if(coll.name.Equals ("leftandup")){
					dir.x = 1;
					dir.y = 1;
			}
			else if(coll.name.Equals ("rightandup")){
					dir.x = -1;
					dir.y = 1;
			}
		}
	}
	void OnTriggerEnter(Collider coll){
		// With the budget spent, the first checkpoint entered halts a riderless lift, and the turn
		// branch below is skipped because it needs repeatc above 0.
		if(coll.tag.Equals ("TriggerCheckPoint")&&!isonplayer&&repeatc<=0){
			ismoving = false;
		}
		// With a rider there is no pause or budget. The checkpoint plays its own sound if it has
		// one, endpoint leaves dir for the release branch further down, and any unknown name
		// reverses both x and y.
		if (coll.tag.Equals ("TriggerCheckPoint")&&isonplayer) {
			if(coll.GetComponents<AudioSource>().Length>0){
				coll.audio.Play();
			}
			if(coll.name.Equals ("left")){
					dir.x = 1;
			}
			else if(coll.name.Equals ("right")){
					dir.x = -1;
			}
			else if(coll.name.Equals ("up")){
					dir.y = 1;
			}
			else if(coll.name.Equals ("down")){
					dir.y = -1;
			}
			else if(coll.name.Equals ("in")){
					dir.z = -1;
			}
			else if(coll.name.Equals ("out")){
					dir.z = 1;
			}
			else if(coll.name.Equals ("leftanddown")){
					dir.x = 1;
					dir.y = -1;
			}
			else if(coll.name.Equals ("rightanddown")){
					dir.x = -1;
					dir.y = -1;
			}
			else if(coll.name.Equals ("leftandup")){
					dir.x = 1;
					dir.y = 1;
			}
			else if(coll.name.Equals ("rightandup")){
					dir.x = -1;
					dir.y = 1;
			}
			else if(coll.name.Equals ("endpoint")){}
			else{
				dir.x *= -1;
				dir.y *= -1;
			}
		}
		if (coll.tag.Equals ("TriggerCheckPoint")&&!isonplayer&&repeatc>0) {
			// In landing mode, once any player collision has set ridingplayer, an unknown
			// checkpoint name no longer reverses the lift.
			if(islanding){
				if(!ridingplayer){
						if(coll.name.Equals ("left")){
								dir.x = 1;
						}
						else if(coll.name.Equals ("right")){
								dir.x = -1;
						}
						else if(coll.name.Equals ("up")){
								dir.y = 1;
						}
						else if(coll.name.Equals ("down")){
								dir.y = -1;
						}
						else if(coll.name.Equals ("in")){
								dir.z = -1;
						}
						else if(coll.name.Equals ("out")){
								dir.z = 1;
						}
						else if(coll.name.Equals ("leftanddown")){
								dir.x = 1;
								dir.y = -1;
						}
						else if(coll.name.Equals ("rightanddown")){
								dir.x = -1;
								dir.y = -1;
						}
						else if(coll.name.Equals ("leftandup")){
								dir.x = 1;
								dir.y = 1;
						}
						else if(coll.name.Equals ("rightandup")){
								dir.x = -1;
								dir.y = 1;
						}
						else{
						dir.x *= -1;
						dir.y *= -1;
						}
					}
					else{
						if(coll.name.Equals ("left")){
								dir.x = 1;
						}
						else if(coll.name.Equals ("right")){
								dir.x = -1;
						}
						else if(coll.name.Equals ("up")){
								dir.y = 1;
						}
						else if(coll.name.Equals ("down")){
								dir.y = -1;
						}
						else if(coll.name.Equals ("in")){
								dir.z = -1;
						}
						else if(coll.name.Equals ("out")){
								dir.z = 1;
						}
						else if(coll.name.Equals ("leftanddown")){
								dir.x = 1;
								dir.y = -1;
						}
						else if(coll.name.Equals ("rightanddown")){
								dir.x = -1;
								dir.y = -1;
						}
						else if(coll.name.Equals ("leftandup")){
								dir.x = 1;
								dir.y = 1;
						}
						else if(coll.name.Equals ("rightandup")){
								dir.x = -1;
								dir.y = 1;
						}
					}
			}
			else {
				if(coll.name.Equals ("left")){
							dir.x = 1;
				}
				else if(coll.name.Equals ("right")){
							dir.x = -1;
				}
				else if(coll.name.Equals ("up")){
							dir.y = 1;
				}
				else if(coll.name.Equals ("down")){
							dir.y = -1;
				}
				else if(coll.name.Equals ("in")){
							dir.z = -1;
				}
				else if(coll.name.Equals ("out")){
							dir.z = 1;
				}
				else if(coll.name.Equals ("leftanddown")){
								dir.x = 1;
								dir.y = -1;
				}
				else if(coll.name.Equals ("rightanddown")){
								dir.x = -1;
								dir.y = -1;
				}
				else if(coll.name.Equals ("leftandup")){
								dir.x = 1;
								dir.y = 1;
				}
				else if(coll.name.Equals ("rightandup")){
								dir.x = -1;
								dir.y = 1;
				}
				else{
				dir.x *= -1;
				dir.y *= -1;
				}
			}
			if(repeatcount < 900){
					repeatc--;
			}
			// After each turn the lift pauses waittime seconds before Update moves it again; the
			// 100 ms of ignored checkpoints count from the end of that pause.
			checktimer = System.DateTime.Now.Ticks/10000 + waittime*1000d + 100;
			// For example waittime 3 stops the lift for 3000 ms and ignores checkpoints for 3100
			// ms.
			waittimer = System.DateTime.Now.Ticks/10000 + waittime*1000d;
		} else if (coll.name.Equals ("endpoint") && isonplayer) {
			if(GameObject.Find("Player").GetComponent<CCharacterController>().centercamera){
				GameObject.Find("Player").GetComponent<CCharacterController>().centercamera = false;
			}
			ismoving = false;
			isonplayer = false;
			//leay player from this platform
			GameObject.Find ("Player").GetComponent<CCharacterController> ().playerspeed = 0.016f;
			GameObject.Find ("Player").GetComponent<CCharacterController> ().isstop = false;
			GameObject.Find ("Player").rigidbody.velocity = new Vector3 (0, 0, 0);
			GameObject.Find ("Player").animation.Play ("Player_Run");
			ads[0].Stop();
			ads[1].Play();
			pads[3].Play ();
			transform.parent.FindChild ("Switch_UI").gameObject.SetActive(false);
			// These three children are optional, so each is checked for null before it is hidden.
			if(transform.root.FindChild("Actived") != null){
				transform.root.FindChild("Actived").gameObject.SetActive(false);
			}
			if(transform.FindChild("CenterCamera") != null){
				transform.FindChild("CenterCamera").gameObject.SetActive(false);
			}
			if(transform.FindChild("Switch") != null){
				transform.FindChild("Switch").gameObject.SetActive(false);
			}
		}
	}
	void OnCollisionEnter(Collision coll){
		// In landing mode a player hitting a moving, empty lift stops it: always when ismissingleg
		// is set, otherwise only when the player is more than 4 units above the lift, as with lift
		// y 10 and player y 14.5. waittimer set to now adds no pause.
		if (coll.transform.tag.Equals ("Player") && !isonplayer&&ismoving&&islanding) {
					if((transform.position.y +4)< GameObject.Find("Player").transform.position.y&&!ismissingleg){
						ismoving = false;
						waittimer = System.DateTime.Now.Ticks/10000;
						}
						else if(ismissingleg){
							ismoving = false;
							waittimer = System.DateTime.Now.Ticks/10000;
						}
		}
		if ( coll.transform.tag.Equals ("Player")) {
			ridingplayer = true;
		}
	}
	void OnCollisionStay(Collision coll){
		// Boarding needs a still, empty lift and a player within 0.8 units of it in x. The lift
		// starts at once only when its Switch child is inactive; otherwise it waits for on.
		if (coll.transform.tag.Equals ("Player") && ismoving==false && isonplayer==false && isactive==false) {
			//check player distance
			if(Mathf.Abs(GameObject.Find ("Player").transform.position.x - transform.position.x)<= 0.8f){
				//go with player
				isonplayer = true;
				coll.gameObject.GetComponent <CCharacterController>().playerspeed = 0f;
				coll.gameObject.GetComponent <CCharacterController>().isstop = true;
				GameObject.Find ("Player").rigidbody.velocity = new Vector3(0,0,0);
				pads[3].Stop ();
				//move lift wdf when player dont see switch UI
				if(!transform.FindChild("Switch").gameObject.activeInHierarchy){
					ismoving = true;
				}
				coll.gameObject.animation.Play("Idle");
				if(transform.root.FindChild("Actived") != null){
				transform.root.FindChild("Actived").gameObject.SetActive(true);
				}
				isactive = true;
				}
		}
		if ( coll.transform.tag.Equals ("Player")  &&isonplayer==true) {
			onplayer = true;
		}
	}
	void OnCollisionExit(Collision coll){
		if (coll.transform.tag.Equals ("Player")) {
				//check player distance
				if(Mathf.Abs(GameObject.Find ("Player").transform.position.x - transform.position.x)>1){
				onplayer = false;
				}
		}
	}
}
