/*
 * Drives a timed helper robot that runs along the X axis, with its remaining time drawn on a
 * fever-mode time bar. Times are milliseconds from DateTime.Now.Ticks/10000, and movetimer keeps
 * the previous frame's time so movement scales with elapsed ms. When PowerOn ends it switches to
 * Run and sets remaintimer delaytimer ms ahead; while CUVAni is not done, the deadline is pushed
 * forward so paused time does not count. Clicks through Uicam on objects named skill, f_left and
 * f_right start an attack or reverse direction. When time runs out while active it plays TimeOut,
 * disables its colliders and drifts away.
 */
using UnityEngine;
using System;

public class CRobonoidScript : MonoBehaviour {
	GameObject uicam;
	GameObject player;
	Ray ray;
	Vector3 dir = new Vector3(1,0,0);
	RaycastHit hit;
	/// <summary>
	/// Time of the previous Update in ms; each step uses now minus this, about 16 ms at 60 fps.
	/// </summary>
	double movetimer;
	double inputtimer;
	/// <summary>
	/// Milliseconds left until remaintimer, sampled while running and replayed while paused.
	/// </summary>
	double differencetimer;
	public double remaintimer;
	float targety;
	Vector3 startpos;
	Vector3 startrot;
	bool isend;
	public bool isactive;
	bool isjump;
	AnimationClip timeout;
	AnimationClip attack;
	AnimationClip poweron;
	AnimationClip run;
	AnimationState attackstate;
	AnimationState timeoutstate;
	AnimationState poweronstate;
	AnimationState runstate;
	AnimationState animationstate;
	float attacklenght;
	public long skilltimer;
	public float speed = 1;
	/// <summary>
	/// Also the divisor that turns differencetimer into the bar fraction.
	/// </summary>
	public double delaytimer = 5*1000; //delay timer
	public AudioSource[] audioclips;
	MeshFilter trackbar;
	// Use this for initialization
	void Start () {
		uicam = GameObject.Find ("Uicam");
		player = GameObject.Find ("Player");
		movetimer = System.DateTime.Now.Ticks / 10000;
		timeout = animation.GetClip("TimeOut");
		attack = animation.GetClip("Attack");
		poweron = animation.GetClip("PowerOn");
		run = animation.GetClip("Run");
		animationstate = animation["PowerOn"];
		poweronstate = animation["PowerOn"];
		runstate = animation["Run"];
		// Animation speeds grow with speed: with speed 1, Run gains 0.1 and Attack 0.2 on top of
		// their current speed.
		runstate.speed += speed * 0.1f;
		attackstate = animation["Attack"];
		attackstate.speed += speed * 0.2f;
		timeoutstate = animation["TimeOut"];
		animation.clip = poweron;
		startpos = this.transform.position;
		startrot = new Vector3(this.transform.rotation.eulerAngles.x,this.transform.rotation.eulerAngles.y,this.transform.rotation.eulerAngles.z);
		audioclips = GetComponents<AudioSource>();
		
		trackbar = GameObject.Find ("UI").transform.FindChild("fevermode").FindChild("bottom").FindChild("timebar").GetComponent<MeshFilter>();
	}
	
	// Update is called once per frame
	void Update () {
		if(trackbar == null){
			trackbar = GameObject.Find ("UI").transform.FindChild("fevermode").FindChild("bottom").FindChild("timebar").GetComponent<MeshFilter>();
		}
		// The skill effect is destroyed once it is over 500 ms old and its Ring 29 child has at
		// most two children left.
		if(this.transform.FindChild("FX_Skill") != null){ 
			DateTime currenttime = System.DateTime.Now;
			if(currenttime.Ticks/10000 - skilltimer > 500 && this.transform.FindChild("FX_Skill").FindChild("Ring 29").childCount <= 2){
				Destroy (this.transform.FindChild("FX_Skill").gameObject);
			}
		}
		bool isblind = false;

		// While CUVAni is not done, the deadline is rebuilt each frame as now plus the saved
		// remainder, freezing the countdown; 2000 ms left stays 2000 ms however long the pause
		// lasts. isblind also blocks input and movement.
		if(!CUVAni.Instance.isdone){
			isblind = true;
			remaintimer = System.DateTime.Now.Ticks/10000 + differencetimer;
		}else{
			// The remainder is not sampled during PowerOn, before the running deadline is set.
			if(!animation.clip.name.Equals("PowerOn")){
				differencetimer = remaintimer - System.DateTime.Now.Ticks/10000;
			}
			
		}
		if(GameObject.Find("Player").GetComponent<CCharacterController>().reset){
			reset();
		}
		// Runs once, since isactive is cleared: the player gets a nonechecktime 100 ms ahead,
		// TimeOut plays, every child box and capsule collider is turned off, the body turns
		// kinematic, and the player is reset to -90 degrees about Y.
		if(System.DateTime.Now.Ticks/10000 > remaintimer && isactive){ //remodeling
			player.GetComponent<CCharacterController>().nonechecktime = System.DateTime.Now.Ticks/10000+100;
			animation.clip = timeout;
			animation.Play();
			isend = true;
			isactive = false;
			BoxCollider[] bcs = GetComponentsInChildren<BoxCollider>();
			CapsuleCollider[] ccs = GetComponentsInChildren<CapsuleCollider>();
			for(int i=0; i<bcs.Length; i++){
				bcs[i].enabled = false;
			}
			for(int i=0; i<ccs.Length; i++){
				ccs[i].enabled = false;
			}
			rigidbody.isKinematic = true;
			GameObject.Find("Player").transform.rotation = Quaternion.identity;
			GameObject.Find("Player").transform.Rotate(0,-90,0);
		}


		
		// Before the end, the deadline keeps moving delaytimer ms ahead; after it, the robot
		// slides 0.01*speed units per ms along -dir, about 0.16 units in a 16 ms frame with speed
		// 1.
		if(!isactive){
			if(!isend){
				remaintimer = System.DateTime.Now.Ticks/10000 + delaytimer; //청소로봇 작동중엔 타이머 겔로프하게 조정.
			}
			if(isend){ //remodeling
				transform.position += ((dir * speed * -0.01f) * (float)((System.DateTime.Now.Ticks/10000) - movetimer)); //속도부분처리
			}
			isblind = true;
		}else{
			// Stretches the bar: vertices 1 and 2 are moved to the fraction minus 0.5 and their U
			// set to the fraction; e.g. 2500 of 5000 ms gives 0.5, so x 0 and u 0.5.
			if(trackbar != null){
				float timepercent = (float)differencetimer/(float)delaytimer;
				Vector3[] verts = trackbar.mesh.vertices;
				Vector2[] uvs = trackbar.mesh.uv;
				verts[1].x = verts[2].x = timepercent - 0.5f;
				uvs[1].x = uvs[2].x = timepercent;
				trackbar.mesh.vertices = verts;
				trackbar.mesh.uv = uvs;
			}
		}
		if(!isblind){
			if(Input.GetButtonUp("Fire1")){
				ray = uicam.camera.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit)){
					// Attack starts only when attacklenght is back to 0; audio source 1 stops and
					// 2 plays, so at least three AudioSources are expected.
					if(hit.transform.name.Equals("skill") && attacklenght <= 0){
						if(!animation.clip.name.Equals("Attack")){
							animation.clip = attack;
							animation.Play();
							audioclips[1].Stop();
							audioclips[2].Play();
						}
						// One FX_Skill copy at a time; skilltimer stamps its creation for the 500
						// ms removal check above.
						if(this.transform.FindChild("FX_Skill") == null){
							GameObject skillobj = Instantiate(this.transform.FindChild("Fx_CG_Robonoid_Skill").gameObject) as GameObject;
							skillobj.transform.parent = this.transform;
							skillobj.name = "FX_Skill";
							skillobj.transform.localPosition = new Vector3(0,1.5f,0);
							skillobj.SetActive(true);
							skilltimer = (DateTime.Now.Ticks/10000);
						}
					}

					// Turning only when moving the other way avoids repeated 180-degree flips; the
					// player is turned to +90 or -90 about Y to match.
					if(hit.transform.name.Equals("f_left") && dir.x > 0){ //remodeling 전진방향
						dir.x = -1;
						this.transform.Rotate(0,180,0);
						GameObject.Find("Player").transform.rotation = Quaternion.identity;
						GameObject.Find("Player").transform.Rotate(0,90,0);
					}
					if(hit.transform.name.Equals("f_right") && dir.x < 0){ //remodeling 전진방향
						dir.x = 1;
						this.transform.Rotate(0,180,0);
						GameObject.Find("Player").transform.rotation = Quaternion.identity;
						GameObject.Find("Player").transform.Rotate(0,-90,0);
					}
				}
			}
			
			// The end of PowerOn starts Run, hands the body to physics and sets the running
			// deadline.
			if(!animation.isPlaying && animation.clip.name.Equals("PowerOn")){
				animation.clip = run;
				animation.Play();
				rigidbody.isKinematic = false;
				remaintimer = System.DateTime.Now.Ticks/10000 + delaytimer;
			}
			// Run moves 0.0021*speed units per ms along -dir; once CReloadScripts reports the
			// stage ended, a fixed 35 ms step is used each frame instead.
			if(animation.clip.name.Equals("Run")){
				if(!CReloadScripts.Instance.isendstage){
					transform.position += (dir* speed * -0.0021f) * (float)((System.DateTime.Now.Ticks/10000) - movetimer); //remodeling
				}else{
					transform.position += (dir* speed * -0.0021f) * 35; //remodeling
				}
					
			}else if(animation.clip.name.Equals("Attack")){
				transform.position += (dir* speed * -0.0021f) * (float)((System.DateTime.Now.Ticks/10000) - movetimer); //remodeling
				// attacklenght sums the distance covered during Attack and is cleared when the
				// clip ends, which reopens the skill button.
				attacklenght += Mathf.Abs(dir.x * speed * -0.0021f * (float)((System.DateTime.Now.Ticks/10000) - movetimer)); //attacklenght remodeling
				if(!animation.isPlaying)
				{
					animation.clip = run;
					animation.Play();
					rigidbody.isKinematic = false;
					attacklenght = 0;
				}
				
			 }
		}
		// Stamped every frame, paused or not, so paused time is never applied as one large step
		// later.
		movetimer = System.DateTime.Now.Ticks/10000;
	}
	void reset(){
	} 
	public void setJump(float f){ //remodeling
	
	}

	void OnCollisionEnter(Collision coll){
		
		// During Run a collision starts audio source 1 unless it is already playing; during
		// Attack, enemies are bounced through the CEnemyParents on their root.
		if(animation.clip.name.Equals("Run") && !audioclips[1].isPlaying){ //remodeling
			audioclips[1].Play();
		}
		if(animation.clip.name.Equals("Attack") && coll.transform.tag.Equals("Enemy")){
			coll.transform.root.GetComponent<CEnemyParents>().bounceout();
		}
		// During PowerOn, a non-kinematic BackgoundBox body with mass 95 or more gets gravity, is
		// locked on X and in Y/Z rotation, and is pushed with 10000 along +Z.
		if(animation.clip.name.Equals("PowerOn") && coll.rigidbody && coll.transform.tag.Equals("BackgoundBox") && !coll.rigidbody.isKinematic && coll.rigidbody.mass >= 95){
			
			coll.rigidbody.useGravity = true;
			coll.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
			coll.rigidbody.AddForce(0,0,10000);
		}
		
	}
	void OnTriggerEnter(Collider coll){
	

	}
}
