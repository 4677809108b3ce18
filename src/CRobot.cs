/*
 * Animates a switch-controlled robot, using state 0 for off, 1 for idle and 2 for working. Start
 * caches the clips and states at motionspeed and begins in PowerOn when isauto or walking Idle
 * when isrally. on() and off() take a switch colour and move between states. Update does nothing
 * while CUVAni is not done; otherwise it loops Attack and Idle in state 2, and a tongs robot grabs
 * the player in part of Attack and throws them afterwards. reset() restores the start pose and
 * state when the player controller asks.
 */
using UnityEngine;

public class CRobot : CTriggerRobot {
	bool ison;
	Vector3 dir;
	bool ispicked;
	public string option;
	Transform picktrans;
	GameObject electronic;
	Vector3 startpos;
	Quaternion startrot;
	// Use this for initialization
	void Start () {
		idle = animation.GetClip("Idle");
		attack = animation.GetClip("Attack");
		poweron = animation.GetClip("PowerOn");
		poweroff = animation.GetClip("PowerOff");
		animationstate = animation["PowerOn"];
		animationstate.speed = motionspeed;
		poweronstate = animation["PowerOn"];
		poweronstate.speed = motionspeed;
		poweroffstate = animation["PowerOff"];
		poweroffstate.speed = motionspeed;
		attackstate = animation["Attack"];
		attackstate.speed = motionspeed;
		idlestate = animation["Idle"];
		idlestate.speed = motionspeed;
		// dir is a working copy of direction, so checkpoint flips can be undone by reset().
		dir = direction;
		startpos = transform.position;
		startrot = transform.rotation;
		if(isauto){
			animationstate = animation["PowerOn"];
			animation.clip = poweron;
			animation.Play();
			ison = true;
			state = 2;
		}
		if(isrally){
			animationstate = animation["Idle"];
			animation.clip = idle;
			animation.Play();
			state = 1;
			// Rally robots need at least two AudioSources; the second starts here.
			AudioSource[] audios = GetComponents<AudioSource>();
			audios[1].Play();
		}
		// Ms stamp of the previous frame, used to scale rally movement.
		starttime = System.DateTime.Now.Ticks/10000;
		if(option.Equals("tongs")){
			// Tongs robots cache the pickpos bone under the left hand, where a grabbed player is
			// held, and the spark effect shown during Attack.
			picktrans = transform.FindChild("Bip01").FindChild("Bip01 Pelvis").FindChild("Bip01 Spine").FindChild("Bip01 Neck").FindChild("Bip01 L Clavicle").FindChild("Bip01 L UpperArm").FindChild("Bip01 L Forearm").FindChild("Bip01 L Hand").FindChild("pickpos");
			electronic = transform.FindChild("Bip01").FindChild("Bip01 Pelvis").FindChild("Bip01 Spine").FindChild("Bip01 Neck").FindChild("Bip01 L Clavicle").FindChild("Bip01 L UpperArm").FindChild("Bip01 L Forearm").FindChild("Bip01 L Hand").FindChild("Fx_CG_Claws_Spark").gameObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(GameObject.Find("Player").GetComponent<CCharacterController>().reset){
			reset();
		}
		bool ispause = false;
		if(!CUVAni.Instance.isdone){
			ispause = true;
		}
		if(!ispause){
			if(ispicked){
				
				// The grabbed player is pinned one unit below pickpos, stopped and kinematic until
				// the clip passes 75%; then physics resumes, rotation is frozen and a force of 500
				// up and 500 along -Z throws them.
				if(animationstate.normalizedTime <= 0.75f){
					GameObject.Find("Player").rigidbody.isKinematic = true;
					GameObject.Find("Player").GetComponent<CCharacterController>().isstop = true;
					GameObject.Find("Player").GetComponent<CCharacterController>().playerspeed = 0;
					GameObject.Find("Player").transform.position = (picktrans.position + Vector3.down);
				}else{
					ispicked = false;
					GameObject.Find("Player").rigidbody.isKinematic = false;
					GameObject.Find("Player").rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
					GameObject.Find("Player").rigidbody.AddForce(0,500,-500);
				}
				
			}
			
			// In state 0, once a non-Idle clip finishes, Idle plays and the robot moves to state
			// 1.
			if(state == 0 && !animation.isPlaying && !animationstate.name.Equals("Idle")){
				animation.clip = idle;
				animation.Play();
				animationstate = idlestate;
				state = 1;
			}
			if(state == 1 && isrally){
				// Rally robots walk 0.0016*speed units per elapsed ms along -dir; a 16 ms frame
				// with speed 1 gives about 0.026 units.
				transform.position += (dir * -0.0016f * speed) * (float)((System.DateTime.Now.Ticks/10000) - starttime);
			}
			if(state == 2){
				if(ison){
					// While on, Attack starts once the current clip reaches 99%.
					if(animationstate.normalizedTime >= 0.99f && !animationstate.name.Equals("Attack")){
						animation.clip = attack;
						animation.Play();
						animationstate = attackstate;
					}
				}else if(!animation.isPlaying && !animationstate.name.Equals("Idle")){
					animation.clip = idle;
					animation.Play();
					animationstate = idlestate;
				}
				if(option.Equals("tongs")){
					// The spark shows while Attack is between 20% and 60% and hides after; the
					// grab window in OnTriggerEnter is the narrower 20% to 30%.
					if(animationstate.name.Equals("Attack") && animationstate.normalizedTime >= 0.2f && animationstate.normalizedTime <= 0.6f){
						if(!electronic.activeInHierarchy){
							electronic.SetActive(true);
						}
					} else if(animationstate.name.Equals("Attack") && animationstate.normalizedTime >= 0.6f){
						if(electronic.activeInHierarchy){
							electronic.SetActive(false);
						}
					}
				}
				// When a clip stops while on, any clip but Attack leads to Attack, and Attack
				// leads to Idle.
				if(!animation.isPlaying && ison){
					if(!animationstate.name.Equals("Attack")){
						animation.clip = attack;
						animation.Play();
						animationstate = attackstate;
					}else if(!animationstate.name.Equals("Idle")){
						animation.clip = idle;
						animation.Play();
						animationstate = idlestate;
					}
				}
			}
		}
		starttime = System.DateTime.Now.Ticks/10000;
	}
	/// <summary>
	/// PowerOn is played and, for non-auto robots, stopped at once, leaving state 0 and off; auto
	/// robots go to state 2. Position, rotation and dir return to their start values.
	/// </summary>
	void reset(){
		animationstate = animation["PowerOn"];
		animation.clip = poweron;
		animation.Play();
		if(!isauto){
			animation.Stop();
			state = 0;
			ison = false;
		}
		else{
			state = 2;
		}
		dir = direction;
		transform.position = startpos;
		transform.rotation = startrot;
		starttime = System.DateTime.Now.Ticks/10000;
	} 
	/// <summary>
	/// Reports on only while a clip is playing and the current state is not PowerOff; the result
	/// also overwrites ison.
	/// </summary>
	public override bool isOn() {
		ison = true;
		if(animationstate.name.Equals("PowerOff")){
			ison = false;
		}else{
			if(!animation.isPlaying){
				ison = false;
			}
		}
		return ison;
	}
	/// <summary>
	/// Green and Yellow power on from state 0 and move to state 2 without setting ison; only Blue
	/// sets ison, which drives the Attack loop in Update. Red plays PowerOff and drops to state 0.
	/// </summary>
	public override void on(string switchcolor){
		if(switchcolor.Equals("Green")){
			if(state == 0){
				animationstate = animation["PowerOn"];
				animation.clip = poweron;
				animation.Play();
			}
			state = 2;
		}
		if(switchcolor.Equals("Blue")){
			if(state == 0){
				animationstate = animation["PowerOn"];
				animation.clip = poweron;
				animation.Play();
				ison = true;
				state = 2;
			}else{
				ison = true;
				state = 2;
			}
		}
		
		if(switchcolor.Equals("Yellow")){
			if(state == 0){
				animationstate = animation["PowerOn"];
				animation.clip = poweron;
				animation.Play();
			}
			state = 2;
		}
		if(switchcolor.Equals("Red")){
			animationstate = animation["PowerOff"];
			animation.clip = poweroff;
			animation.Play();
			state = 0;
		}
	}
	/// <summary>
	/// Each colour acts only in state 2, crossfading to Idle and dropping to state 1; only Blue
	/// also clears ison.
	/// </summary>
	public override void off(string switchcolor){
		if(switchcolor.Equals("Green") && state == 2){
			animation.CrossFade("Idle");
			animationstate = idlestate;
			state = 1;
		}
		if(switchcolor.Equals("Blue") && state == 2){
			animation.CrossFade("Idle");
			animationstate = idlestate;
			state = 1;
			ison = false;
		}
		if(switchcolor.Equals("Yellow") && state == 2){
			animation.CrossFade("Idle");
			animationstate = idlestate;
			state = 1;
		}
		if(switchcolor.Equals("Red") && state == 2){
			animation.CrossFade("Idle");
			animationstate = idlestate;
			state = 1;
		}
	}
	void OnTriggerStay(Collider coll){
	}
	void OnTriggerEnter(Collider coll){
		// A checkpoint trigger turns the robot round and flips its X direction.
		if(coll.name.Equals("checkpoint")){
			transform.Rotate(0,180,0);
			dir.x *= -1;
		}
		if(option.Equals("tongs") && coll.transform.tag.Equals("Player") && animationstate.name.Equals("Attack") && animationstate.normalizedTime >= 0.2f && animationstate.normalizedTime <= 0.3f){
			ispicked = true;
		}
	}
	void OnCollisionEnter(Collision coll){
		if(coll.transform.tag.Equals("Player")){
			Debug.Log(coll.transform.name);
		}
	}
}
