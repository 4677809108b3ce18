/*
 * Implements an enemy that waits off-screen and drops in when the Player's x comes within 0.1 of
 * the next spotpoint entry. It appears at the matching appearpoint x, at height 7 and depth 6. It
 * then slides toward the Player's side, faster at higher CLevelScripts levels, until it reaches y
 * 0. On player contact, or when the controller's reset flag is set, reset parks it at x 1400 as
 * kinematic. appearpoint needs at least as many entries as spotpoint.
 */
using UnityEngine;

public class CEnemy : MonoBehaviour {

	bool isactive;
	GameObject player;
	public System.Collections.Generic.List<float> appearpoint = new System.Collections.Generic.List<float>();
	public System.Collections.Generic.List<float> spotpoint = new System.Collections.Generic.List<float>();
	public float speed=0.015f;
	int dir;
	public int pointindex;
	double starttime;
	// Use this for initialization
	void Start () {
		// Each level adds 0.25 to the animation speed and 4 to the mass, so level 2 gives a mass
		// of 9.
		animation["Take 001"].speed+=CLevelScripts.Instance.level*0.25f;
		player = GameObject.Find("Player");
		starttime = System.DateTime.Now.Ticks/10000;
		rigidbody.mass = (1+CLevelScripts.Instance.level*4);
	}
	
	// Update is called once per frame
	void Update () {
		bool ispause = false;
		if(!CUVAni.Instance.isdone){
			ispause=true;
		}
		if(!ispause){
		
			if(GameObject.Find("Player").GetComponent<CCharacterController>().reset){
				reset();
			}
			// Each spot fires only once, because pointindex then moves past it.
			if(spotpoint.Count>pointindex){
				if(Mathf.Abs(GameObject.Find("Player").transform.position.x-spotpoint[pointindex])<=0.1f){
					rigidbody.isKinematic=false;
					rigidbody.velocity=new Vector3(0,0,0);
					if(pointindex==4){
						rigidbody.constraints=RigidbodyConstraints.FreezeRotation;
					}else{
						rigidbody.constraints=RigidbodyConstraints.FreezeRotation;
					}
					transform.position = new Vector3(appearpoint[pointindex],7,6);
					rigidbody.useGravity=true;
					isactive=true;
					// If the x values are equal, neither branch runs and dir keeps its old value,
					// which is 0 on the first drop, so the enemy does not slide.
					if(transform.position.x>player.transform.position.x){
						dir=1;
						transform.rotation = new Quaternion();
						transform.Rotate(0,-90,0);
					}else if(transform.position.x<player.transform.position.x){
						dir=-1;
						transform.rotation = new Quaternion();
						transform.Rotate(0,90,0);
					}
					pointindex++;
				}
			}
			if(isactive){
				// Movement scales with the milliseconds since last frame; dir 1 moves left and -1
				// right, toward the player's side at drop time.
				transform.position+=Vector3.left*speed*(float)(System.DateTime.Now.Ticks/10000-starttime)*(0.075f+CLevelScripts.Instance.level*0.03f)*dir;
				// Reaching the ground stops both the slide and gravity, but the rigidbody stays
				// non-kinematic.
				if(transform.position.y <= 0){
					isactive=false;
					rigidbody.useGravity=false;
				}
			}
		}
		// starttime is refreshed every frame, paused or not, so the first frame after a pause does
		// not jump.
		starttime = System.DateTime.Now.Ticks/10000;
	}

	public void reset(){
		pointindex=0;
		rigidbody.isKinematic=true;
		// Counts the spots the player has passed (it runs toward -x), so the next one is up.
		for(int i=0;i<spotpoint.Count;i++){
			if(GameObject.Find("Player").transform.position.x<spotpoint[i]){
				pointindex++;
			}
		}
		transform.position = new Vector3(1400,0,0);
		rigidbody.useGravity=false;
		isactive=false;
	}
	void OnCollisionEnter(Collision coll){
		if(coll.transform.tag.Equals("Player")){
			reset();
		}
	}
}
