/*
 * Drives a crane that slides along x, lowers its claw when a blue switch turns on, and carries
 * what the claw grabs to an endpoint marker. Switch colours come in through on and off. The grab
 * itself is detected by CCraneTrigger, which sets ispick, and cranestate steps through the
 * lowering, raising and release animations in Update.
 */
using UnityEngine;

public class CCraneScripts : CTriggerConstruct {
	private AnimationState down;
	private AnimationState up;
	private AnimationState uprelease;
	private AnimationState thistimeani;

	private double timer;
	
	public int cranestate;
	public bool ispick;
	bool ismoving;
	Vector3 dir;
	AudioSource[] ads;
	// Use this for initialization
	void Start () {
		down = animation ["CraneDown"];
		up = animation ["CraneUp"];
		uprelease = animation ["CraneUprelease"];
		ads = GetComponents<AudioSource> ();
		ads [0].Play ();
		// timestamp holds the last frame time in milliseconds and is used as the movement delta.
		timestamp = (System.DateTime.Now).Ticks / 10000;
		dir = direction;

		ismoving = isauto;
	}
	
	// Update is called once per frame
	void Update () {
		bool ispause = false;
		if(!CUVAni.Instance.isdone){
			ispause = true;
		}
		
		if(!ispause){
			if(ispick){
				if(!transform.root.FindChild("endpoint").gameObject.activeInHierarchy){
					transform.root.FindChild("endpoint").gameObject.SetActive(true);
				}
			}else{
				if(transform.root.FindChild("endpoint").gameObject.activeInHierarchy){
					transform.root.FindChild("endpoint").gameObject.SetActive(false);
				}
			}
			
			// cranestate runs 1 to 2 to 3 to 0 and advances only when the current clip finishes:
			// lowering, then CraneUp, then CraneUprelease; state 1 is also the window in which the
			// claws may grab.
			if(!animation.isPlaying){
				if(cranestate == 1){
					animation.Play("CraneUp");
					cranestate = 2;
				}else if(cranestate == 2){
					animation.Play("CraneUprelease");
					cranestate = 3;
				}else if(cranestate == 3){
					cranestate = 0;
				}
			}
			if(ismoving){
				// Moves by speed times the milliseconds since the last frame, so with speed 0.002
				// a 16 ms frame moves 0.032 units along dir.
				transform.position += dir * speed * (float)((System.DateTime.Now).Ticks / 10000 - timestamp );
			}
		}
		// timestamp is refreshed even while the intro runs, so motion does not jump once it finishes.
		timestamp = (System.DateTime.Now).Ticks / 10000;
	}
	void OnTriggerEnter(Collider coll){
		if(coll.tag.Equals("TriggerCheckPoint") && coll.name.Equals("endpoint")){
			// At the endpoint a loaded crane drops its load and hides the marker; an empty one
			// just turns back.
			if(ispick){
				ispick = false;
				animation.Play("CraneUprelease");
				cranestate = 0;
				transform.FindChild("Dummy01").FindChild("Bone_Wire").FindChild("Dummy02").GetComponent<CCraneTrigger>().release();
				transform.root.FindChild("endpoint").gameObject.SetActive(false);
			}else{
				dir.x *= -1;
			}
		}
	}
	void OnTriggerStay(Collider coll){
		if (coll.tag.Equals ("TriggerCheckPoint")) {
			// Edge markers set the heading rather than flip it, so staying inside one cannot make
			// the crane reverse every frame.
			if (coll.name.Equals ("left")) {
				dir.x = 1;
			} else if (coll.name.Equals ("right")) {
				dir.x = -1;
			}
		}
	}

	public override bool isOn(){
		return ispick;
	}

	public override void on(string switchcolor){
		if (switchcolor.Equals ("Blue")) {
			ismoving = false;
			ads [1].Play ();
			animation.Play ("CraneDown");
			cranestate = 1;
		}
		if (switchcolor.Equals ("Yellow") || switchcolor.Equals ("Green")) {
			ismoving = true;
			dir.x *= -1;
		}
	}
	public override void off(string switchcolor){
		if (switchcolor.Equals ("Blue")) {
			ismoving = false;
			ispick = false;
			animation.Play ("CraneUprelease");
			cranestate = 0;
			transform.FindChild("Dummy01").FindChild("Bone_Wire").FindChild("Dummy02").GetComponent<CCraneTrigger>().release();
			transform.root.FindChild("endpoint").gameObject.SetActive(false);
		}
		if (switchcolor.Equals ("Yellow") || switchcolor.Equals ("Green")) {
			ismoving = true;
			dir.x *= -1;
		}
	}
}
