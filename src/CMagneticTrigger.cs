/*
 * Runs a crane magnet that travels along x and picks up bodies beneath it. A Blue on call stops
 * travel and opens a waittimer-second window in which OnTriggerStay collects root rigidbodies into
 * targets, makes them kinematic and halts players and enemies. Update then draws each target up
 * and holds it below the magnet while both travel together. Blue off, the endpoint checkpoint or a
 * total mass above maxmass drops every target and restores its movement.
 */
using UnityEngine;
using System.Collections.Generic;

public class CMagneticTrigger : CTriggerConstruct {
	/// <summary>
	/// cranestate 1 means collecting after Blue on, 2 means the window closed or a target was drawn
	/// up, and 0 means idle; ispick marks held targets and shows the endpoint marker.
	/// </summary>
	public int cranestate;
	public bool ispick;
	private bool ismoving;
	public float waittimer =1.0f, maxmass = 5f;
	private Vector3 dir;
	/// <summary>
	/// The millisecond time at which the collection window closes; waittimer is its length in
	/// seconds.
	/// </summary>
	private double waittime;
	private List<GameObject> targets = new List<GameObject>();
	// Use this for initialization
	void Start () {
		timestamp = System.DateTime.Now.Ticks / 10000;
		dir = direction;
		ismoving = isauto;
	}
	
	// Update is called once per frame
	void Update () {
		bool ispause = false;
		
		if (CUVAni.Instance.isdone == false) {
			ispause = true;
		}
		if (!ispause) {
		//endpoint viewer
		if(ispick){
			if(transform.root.FindChild("endpoint").gameObject.activeInHierarchy == false){
				transform.root.FindChild("endpoint").gameObject.SetActive(true);
			}
		}else{
				if(transform.root.FindChild("endpoint").gameObject.activeInHierarchy == true){
				transform.root.FindChild("endpoint").gameObject.SetActive(false);
			}
		}
		//cranestate 1 -> search target in area
		if (cranestate == 1 && targets.Count <= 0) {
				// If the window closes with nothing collected, the crane leaves state 1.
				if (waittime < System.DateTime.Now.Ticks / 10000) {
						cranestate = 2;
				}
		}
		//pick target (move to center position and 'sinking')
		if (targets.Count > 0) {
				for (int i=0; i<targets.Count; i++) {
						if (cranestate == 1 && targets [i] != null) {
								// A target more than 5 units below rises 0.1 per frame. With
								// magnet y 20 and target y 14 it takes about 10 frames to reach y
								// 15, then snaps to y 15.3 and z 6.
								if (transform.position.y - targets [i].transform.position.y > 5) {
										targets [i].transform.position += Vector3.up * 0.1f;
								} else {
										ispick = true;
										targets [i].transform.position = new Vector3 (targets [i].transform.position.x, transform.position.y-4.7f, 6);
										cranestate = 2;
								}
						}
			
						// Held targets are pinned 4.7 below the magnet at z 6 every frame, with
						// the player 1 lower and enemies 1.5 lower in state 2; destroyed targets
						// are removed.
						if (ispick || targets [i] == null) {
							if(targets[i] != null){
											targets [i].transform.position = new Vector3 (targets [i].transform.position.x , transform.position.y-4.7f, 6);
											//only player need pos adj
											if(targets[i].tag.Equals("Player") && cranestate == 2){
												targets[i].transform.position += Vector3.down;
											}
											if(targets[i].tag.Equals("Enemy") && cranestate == 2){
												targets[i].transform.position += Vector3.down*1.5f;
											}
							}
							else{
								targets.Remove(targets[i]);
							}
						}
				}
		} 
		//move with player or enemy
		if (ismoving) {
				// Travel scales with the milliseconds since the last frame: speed 0.001 over 20 ms
				// moves 0.02 units, and targets get the same offset. timestamp is refreshed even
				// while paused, so paused time adds no jump.
				transform.position += dir * speed * (System.DateTime.Now.Ticks / 10000 - timestamp);
				if (targets.Count > 0) {
						for (int j=0; j<targets.Count; j++) {
								targets [j].transform.position += dir * speed * (System.DateTime.Now.Ticks / 10000 - timestamp);
						}
				}
		} 
		}
		timestamp = System.DateTime.Now.Ticks / 10000;
	}
	public override bool isOn(){
		if (targets.Count > 0) {
						return true;
				} else {
						return ispick;
				}
		}
	/// <summary>
	/// Blue opens a collection window, 1000 ms for waittimer 1.0; Yellow and Green reverse x and
	/// start travel.
	/// </summary>
	public override void on(string switchcolor){
		if (switchcolor.Equals ("Blue")) {
			ismoving = false;
			cranestate = 1;
			waittime = (System.DateTime.Now.Ticks/10000)+(waittimer * 1000d);
		}
		if (switchcolor.Equals ("Yellow") || switchcolor.Equals ("Green")) {
			ismoving = true;
			dir.x = dir.x * -1;
		}
	}
	public override void off(string switchcolor){
			// Release: bodies turn non-kinematic, the player gets isstop cleared and playerspeed
			// back to speed, enemies get startspeed back, and the list is emptied.
			if (switchcolor.Equals ("Blue")) {
						ismoving = false;
						ispick = false;
						cranestate = 0;
						transform.root.FindChild("endpoint").gameObject.SetActive(false);
						if (targets.Count > 0 && targets.Count > 0) {
								for (int i=0; i<targets.Count; i++) {
										targets [i].rigidbody.isKinematic = false;
										if (targets [i].tag.Equals ("Player")) {
												//set player movement
												GameObject.Find ("Player").GetComponent < CCharacterController> ().isstop = false;
												GameObject.Find ("Player").GetComponent < CCharacterController> ().playerspeed = GameObject.Find ("Player").GetComponent < CCharacterController> ().speed;

										}
										if (targets [i].tag.Equals ("Enemy")) {
												targets [i].transform.root.GetComponent < CEnemyA2Controller> ().speed = targets [i].transform.root.GetComponent < CEnemyA2Controller> ().startspeed;
										}
								}
						}
						targets.Clear ();

				transform.root.FindChild("endpoint").gameObject.SetActive(false);
				}

				if (switchcolor.Equals ("Yellow") || switchcolor.Equals ("Green")) {
						ismoving = true;
						dir.x = dir.x * -1;
				}

	}
	void OnTriggerEnter(Collider coll){
		// A loaded crane releases its targets at endpoint; an empty one just reverses.
		if (coll.tag.Equals ("TriggerCheckPoint")&&coll.name.Equals ("endpoint")) {
			//set cranestate to 0 (player could use again)
			if(ispick){
				ispick = false;
				cranestate = 0;
				if (targets.Count > 0 && targets.Count > 0) {
					for (int i=0; i<targets.Count; i++) {
							targets [i].rigidbody.isKinematic = false;
							if (targets [i].tag.Equals ("Player")) {
							//set player movement
								GameObject.Find ("Player").GetComponent < CCharacterController> ().isstop = false;
								GameObject.Find ("Player").GetComponent < CCharacterController> ().playerspeed = GameObject.Find ("Player").GetComponent < CCharacterController> ().speed;
							}
							if (targets [i].tag.Equals ("Enemy")) {
								targets [i].transform.root.GetComponent < CEnemyA2Controller> ().speed = targets [i].transform.root.GetComponent < CEnemyA2Controller> ().startspeed;
							}
					}
				}
			targets.Clear ();
				transform.root.FindChild("endpoint").gameObject.SetActive(false);
			}else{
			dir.x *= -1;
			}
		}
	}
	void OnTriggerStay(Collider coll){
		if (coll.tag.Equals ("TriggerCheckPoint")) {
						// Absolute x values keep repeated Stay calls from flipping travel back and
						// forth.
						if (coll.name.Equals ("left")) {
								dir.x = 1;
						} else if (coll.name.Equals ("right")) {
								dir.x = -1;
						}
				}
				//add targets in list
			if (coll.transform.root.rigidbody) {
			// Collection runs only before waittime. Roots are compared so a body with several
			// colliders is added once, and trigger colliders are skipped.
			if (waittime > System.DateTime.Now.Ticks / 10000) {
						bool isexists = false;
						for (int i=0; i<targets.Count; i++) {
								if (targets [i] == coll.transform.root.gameObject) {
										isexists = true;
								}
						}
						if (coll.transform.root.rigidbody && isexists == false&&!coll.isTrigger) {
								targets.Add (coll.transform.root.gameObject);
								coll.transform.root.rigidbody.isKinematic = true;
								if (coll.tag.Equals ("Player")) {
										//set player movement
										GameObject.Find ("Player").GetComponent < CCharacterController> ().isstop = true;
										GameObject.Find ("Player").GetComponent < CCharacterController> ().playerspeed = 0f;

								}
								if (coll.transform.root.tag.Equals ("Enemy")) {
										coll.transform.root.GetComponent < CEnemyA2Controller> ().speed = 0f;
								}

						}
						//check mass and set falsereturn
						float totalmass = 0;
						if (targets.Count > 0) {
								for (int i=0; i<targets.Count; i++) {
										totalmass += targets [i].rigidbody.mass;
								}
						}
						if (totalmass > maxmass) {
								ispick = false;
								cranestate = 0;
								if (targets.Count > 0 && targets.Count > 0) {
										for (int i=0; i<targets.Count; i++) {
												targets [i].rigidbody.isKinematic = false;
												if (targets [i].tag.Equals ("Player")) {
														//set player movement
														GameObject.Find ("Player").GetComponent < CCharacterController> ().isstop = false;
														GameObject.Find ("Player").GetComponent < CCharacterController> ().playerspeed = GameObject.Find ("Player").GetComponent < CCharacterController> ().speed;
												}
												if (targets [i].tag.Equals ("Enemy")) {
														targets [i].transform.root.GetComponent < CEnemyA2Controller> ().speed = targets [i].transform.root.GetComponent < CEnemyA2Controller> ().startspeed;
												}
										}
								}
								targets.Clear ();
								
								transform.root.FindChild("endpoint").gameObject.SetActive(false);
						}
				} 
			}
	}
}
