/*
 * Moves a platform along a direction set by switch colors and trigger checkpoints, carrying the
 * Player while it rides. Movement is scaled by the milliseconds since the previous frame, held in
 * timestamp. It pauses while CUVAni.Instance.isdone is false or until waittimer passes. A Player
 * centred within 0.5 units is locked in place and may start the floor; reaching the endpoint
 * checkpoint stops the floor and hands control back. Without a rider, repeatc limits how many
 * checkpoint turns the floor makes.
 */
using UnityEngine;
using System;

public class CMoveFloor : CTriggerConstruct {
	bool isonplayer = false;
	bool ismoving=false;
	bool ridingplayer=false;
	public bool islanding=false;
	Vector3 dir;
	Vector3 startpos;
	int repeatc = 0;
	public float waittime =3.0f;
	double checktimer = 0;
	double waittimer = 0;
	Vector3 prevpos;
	AudioSource[] ads;
	AudioSource[] pads;
	// Use this for initialization
	void Start () {
		// timestamp holds the time of the last frame in milliseconds; movement is scaled by the
		// milliseconds elapsed since then.
		timestamp  = DateTime.Now.Ticks/10000L;
		checktimer = DateTime.Now.Ticks/10000L+100;
		dir = direction;
		repeatc = repeatcount;
		startpos = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
		prevpos = startpos;
		ads = GetComponents<AudioSource> ();
		// pads are the Player's audio sources; index 3 is stopped on boarding and played on
		// reaching the endpoint.
		pads = GameObject.Find ("Player").GetComponents<AudioSource> ();
	}


	// Update is called once per frame
	void Update () {
		bool not_movetocontinue = false;
		if(!CUVAni.Instance.isdone)
		{
			not_movetocontinue = true;
		}
		if(!not_movetocontinue) 
		{
		
			if (ismoving) {
			if(DateTime.Now.Ticks/10000L>waittimer)
			{
				if(!ads[0].isPlaying)
				{
					ads[0].Play();

				}
				// Displacement is dir times speed per millisecond; for example, speed 0.001 over a
				// 16 ms frame moves 0.016 units along dir.
				transform.position += dir * speed *(DateTime.Now.Ticks/10000L-timestamp);
				if (isonplayer) {
					GameObject.Find ("Player").transform.position += dir * speed *(DateTime.Now.Ticks/10000L-timestamp);
				}
			}
			}
		}
		// timestamp is refreshed even while paused, so time spent paused or waiting does not add
		// up into a jump when movement resumes.
		timestamp  = DateTime.Now.Ticks/10000L;
	}
	public override bool isOn ()
	{
		return ismoving;
	}
	public override void on(string s )
	{
		// Yellow and Green flip the vertical direction and start moving in both on and off, so
		// each toggle reverses the floor; Blue starts the floor on on and stops it on off, and Red
		// stops it in both.
		if (s.Equals ("Yellow")) {
			ismoving=true;
			dir.y*=-1.0f;
		}
		if (s.Equals ("Green")) {
			ismoving=true;
			dir.y*=-1.0f;
		}
		if (s.Equals ("Blue")) {
			ismoving=true;
		}
		if (s.Equals ("Red")) {
			ismoving=false;
		}
	}
	public override void off(string s )
	{
		if (s.Equals ("Yellow")) {
			ismoving=true;
			dir.y*=-1.0f;
		}
		if (s.Equals ("Green")) {
			ismoving=true;
			dir.y*=-1.0f;
		}
		if (s.Equals ("Blue")) {
			ismoving=false;
		}
		if (s.Equals ("Red")) {
			ismoving=false;
		}
	}
	void OnTriggerStay(Collider coll)
	{
		// While a ridden floor stays in a named checkpoint, the name sets the axes: left sets x to
		// 1, right sets x to -1, up sets y to 1, down sets y to -1, and combined names set both
		// axes.
		if (coll.tag == "TriggerCheckPoint" && isonplayer ) {

			if(coll.name.Equals("left"))
			{
				dir.x =1;
			}
			else if(coll.name.Equals("right"))
			{
				dir.x = -1;
			}
			else if(coll.name.Equals("up"))
			{
				dir.y =1;
			}
			else if(coll.name.Equals("down"))
			{
				dir.y = -1;
			}
			else if(coll.name.Equals("leftanddown"))
			{
				dir.x =1;
				dir.y = -1;
			}
			else if(coll.name.Equals("rightanddown"))
			{
				dir.x = -1;
				dir.y = -1;
			}
			else if(coll.name.Equals("leftandup"))
			{
				dir.x =1;
				dir.y = 1;
			}
			else if(coll.name.Equals("rightandup"))
			{
				dir.x = -1;
				dir.y = 1;
			}

		}
	}
	void OnTriggerEnter(Collider coll)
	{
		// A Roboroid touching a floor that has children is told to jump to the height of the
		// root's endpoint child.
		if (coll.transform.tag==("Roboroid") && transform.childCount>0) 
		{
			coll.transform.GetComponent<CRobonoidScript>().setJump(transform.root.FindChild("endpoint").position.y);
		}
		// An unridden floor whose repeat count is used up stops at the next checkpoint.
		if (coll.tag == "TriggerCheckPoint" && !isonplayer && repeatc<=0 ) {

			ismoving=false;

		}
		if (coll.tag == "TriggerCheckPoint" && isonplayer) {
			
			if(coll.name.Equals("left"))
			{
				dir.x =1;
			}
			else if(coll.name.Equals("right"))
			{
				dir.x = -1;
			}
			else if(coll.name.Equals("up"))
			{
				dir.y =1;
			}
			else if(coll.name.Equals("down"))
			{
				dir.y = -1;
			}
			else if(coll.name.Equals("leftanddown"))
			{
				dir.x =1;
				dir.y = -1;
			}
			else if(coll.name.Equals("rightanddown"))
			{
				dir.x = -1;
				dir.y = -1;
			}
			else if(coll.name.Equals("leftandup"))
			{
				dir.x =1;
				dir.y = 1;
			}
			else if(coll.name.Equals("rightandup"))
			{
				dir.x = -1;
				dir.y = 1;
			}
			else if(!coll.name.Equals("endpoint"))
			{
				dir.x *=-1.0f;
				dir.y *=-1.0f;
			}			
		}
		if (coll.tag == "TriggerCheckPoint" && !isonplayer && repeatc > 0 ) {
			// Entries within 100 ms of the last accepted turn are ignored, so they cannot turn the
			// floor twice.
			if(checktimer<DateTime.Now.Ticks/10000L)
			{
				if(islanding)
				{
					// A landing floor with a Player aboard obeys only named checkpoints; without
					// one, any other checkpoint reverses it.
					if(!ridingplayer)
					{
						if(coll.name.Equals("left"))
						{
							dir.x =1;
						}
						else if(coll.name.Equals("right"))
						{
							dir.x = -1;
						}
						else if(coll.name.Equals("up"))
						{
							dir.y =1;
						}
						else if(coll.name.Equals("down"))
						{
							dir.y = -1;
						}
						else if(coll.name.Equals("leftanddown"))
						{
							dir.x =1;
							dir.y = -1;
						}
						else if(coll.name.Equals("rightanddown"))
						{
							dir.x = -1;
							dir.y = -1;
						}
						else if(coll.name.Equals("leftandup"))
						{
							dir.x =1;
							dir.y = 1;
						}
						else if(coll.name.Equals("rightandup"))
						{
							dir.x = -1;
							dir.y = 1;
						}
						else
						{
							dir.x *=-1.0f;
							dir.y *=-1.0f;
						}
					}
					else {
						if(coll.name.Equals("left"))
						{
							dir.x =1;
						}
						else if(coll.name.Equals("right"))
						{
							dir.x = -1;
						}
						else if(coll.name.Equals("up"))
						{
							dir.y =1;
						}
						else if(coll.name.Equals("down"))
						{
							dir.y = -1;
						}
						else if(coll.name.Equals("leftanddown"))
						{
							dir.x =1;
							dir.y = -1;
						}
						else if(coll.name.Equals("rightanddown"))
						{
							dir.x = -1;
							dir.y = -1;
						}
						else if(coll.name.Equals("leftandup"))
						{
							dir.x =1;
							dir.y = 1;
						}
						else if(coll.name.Equals("rightandup"))
						{
							dir.x = -1;
							dir.y = 1;
						}
					}
				}else {
					if(coll.name.Equals("left"))
					{
						dir.x =1;
					}
					else if(coll.name.Equals("right"))
					{
						dir.x = -1;
					}
					else if(coll.name.Equals("up"))
					{
						dir.y =1;
					}
					else if(coll.name.Equals("down"))
					{
						dir.y = -1;
					}
					else if(coll.name.Equals("leftanddown"))
					{
						dir.x =1;
						dir.y = -1;
					}
					else if(coll.name.Equals("rightanddown"))
					{
						dir.x = -1;
						dir.y = -1;
					}
					else if(coll.name.Equals("leftandup"))
					{
						dir.x =1;
						dir.y = 1;
					}
					else if(coll.name.Equals("rightandup"))
					{
						dir.x = -1;
						dir.y = 1;
					}
					else
					{
						dir.x *=-1.0f;
						dir.y *=-1.0f;
					}
				}
				// A repeatcount of 900 or more is never counted down, so the floor keeps turning.
				if(repeatcount<900) repeatc--;


				checktimer = DateTime.Now.Ticks/10000L+100;
				// After each turn the floor holds still for waittime seconds, so 3.0 gives 3000
				// ms.
				waittimer = DateTime.Now.Ticks/10000L+waittime*1000d;
			}
		}
		if (coll.name.Equals ("endpoint") && isonplayer && ismoving) {
			ismoving = false;
			// Reaching endpoint with a rider restores the Player's speed, unlocks and runs it,
			// swaps the floor sounds, and turns both Player and Chaster around relative to the
			// floor's x.
			GameObject.Find("Player").GetComponent<CCharacterController>().playerspeed = 0.016f;
			GameObject.Find ("Player").GetComponent<CCharacterController> ().isstop = false;
			GameObject.Find("Player").rigidbody.velocity = new Vector3(0,0,0);
			GameObject.Find("Player").animation.Play("Player_Run");
			ads[0].Stop();
			ads[1].Play();
			pads[3].Play();
			transform.parent.FindChild("Switch_UI").gameObject.SetActive(false);
			GameObject.Find("Player").GetComponent<CCharacterController>().changedir(this.transform.position.x);
			GameObject.Find("Chaster").GetComponent<CChaserScripts>().changedir();
		}
	}
	
	void OnCollisionEnter(Collision coll)
	{
		if (coll.transform.tag==("Roboroid") && transform.childCount>0) 
		{
			coll.transform.GetComponent<CRobonoidScript>().setJump(transform.root.FindChild("endpoint").position.y);
		}
		// A landing floor moving without a rider stops when the Player lands on it; setting
		// waittimer to now lets it move at once when restarted.
		if (coll.transform.tag == "Player" && !isonplayer && ismoving && islanding) {

			ismoving=false;
			waittimer = DateTime.Now.Ticks/10000L;
		}
		if (coll.transform.tag == ("Player")) {
			ridingplayer=true;
		}
	
	}
	void OnCollisionStay(Collision coll)
	{

			if(coll.transform.tag == "Player" && !ismoving && !isonplayer)
			{
			// The Player boards only within 0.5 units of the floor's x. The floor then starts at
			// once unless its Switch child is active, in which case a switch color must start it.
			if(Mathf.Abs(GameObject.Find("Player").transform.position.x-transform.position.x)<=0.5f)
			{
				isonplayer = true;
				coll.gameObject.GetComponent<CCharacterController>().playerspeed = 0;
				coll.gameObject.GetComponent<CCharacterController>().isstop =true;
				GameObject.Find("Player").rigidbody.velocity = new Vector3(0,0,0);
				pads[3].Stop();
				if(!transform.FindChild("Switch").gameObject.activeInHierarchy)
				{
					ismoving = true;

				}
				coll.gameObject.animation.Play("Idle");
			}

		}
	}

}
