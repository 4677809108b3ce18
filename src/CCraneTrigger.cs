/*
 * Detects and holds what the crane's claws grab. The same script runs on each claw, which records
 * the first rigidbody it touches while the crane is lowering. It also runs on their parent, which
 * checks both claws each frame. When both claws hold the same object, the parent pins it under
 * itself, freezes it and tells the crane body it is carrying. release undoes the freeze and clears
 * all three.
 */
using UnityEngine;

public class CCraneTrigger : MonoBehaviour {

	public bool ispick;
	public GameObject target;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Expects the first two children to be claws that carry this script.
		if (transform.childCount > 0) {
			if(transform.GetChild (0).GetComponent<CCraneTrigger> ().ispick 
			    && transform.GetChild (1).GetComponent<CCraneTrigger> ().ispick ){
				//같이 물린물체가 한쪽은 null 이지만 한쪽은 아닌경우
				if( transform.GetChild (0).GetComponent<CCraneTrigger> ().target == null ||
			       transform.GetChild (1).GetComponent<CCraneTrigger> ().target == null){
					for(int i=0;i<2;i++){
						transform.GetChild (i).GetComponent<CCraneTrigger> ().ispick = false;
						transform.GetChild (i).GetComponent<CCraneTrigger> ().target = null;
					}
				}
				else if(	transform.GetChild (0).GetComponent<CCraneTrigger> ().target ==
				   transform.GetChild (1).GetComponent<CCraneTrigger> ().target){
					// Runs every frame while both claws hold the target, so the target is put back
					// at 0.7 below this node at z 6 on each frame and follows the crane.
					transform.root.FindChild("Body").GetComponent<CCraneScripts>().ispick =true;
					transform.GetChild (0).GetComponent<CCraneTrigger> ().target.transform.root.position =new Vector3(transform.position.x, transform.position.y -0.7f, 6f);
					if(transform.GetChild (0).GetComponent<CCraneTrigger>().target.tag.Equals("Player")){
						transform.GetChild (0).GetComponent<CCraneTrigger> ().target.transform.root.position += Vector3.down;
						GameObject.Find("Player").GetComponent<CCharacterController>().isstop = true;
						GameObject.Find("Player").GetComponent<CCharacterController>().playerspeed = 0f;
					}
					if(transform.GetChild (0).GetComponent<CCraneTrigger>().target.tag.Equals("Enemy")){
						transform.GetChild (0).GetComponent<CCraneTrigger> ().target.transform.root.position += Vector3.down * 1.5f;
						transform.GetChild (0).GetComponent<CCraneTrigger> ().target.GetComponent<CEnemyA2Controller> ().speed = 0f;
					}
				}else{
					for(int i=0;i<2;i++){
						transform.GetChild (i).GetComponent<CCraneTrigger> ().ispick = false;
						transform.GetChild (i).GetComponent<CCraneTrigger> ().target = null;
					}
				}
			}
		}
	}
	void OnTriggerEnter(Collider coll){
		if (transform.root.FindChild("Body").GetComponent<CCraneScripts>().cranestate == 1) {

			// The root object is stored, and trigger colliders and objects without a root
			// rigidbody are ignored.
			if(coll.transform.root.rigidbody && !ispick && !coll.isTrigger){
				ispick = true;
				target = coll.transform.root.gameObject;
			}
		}
	}
	
	void OnCollisionEnter(Collision coll){
		if (transform.root.FindChild("Body").GetComponent<CCraneScripts>().cranestate == 1) {
			if(coll.rigidbody && !ispick){
				ispick = true;
				target = coll.gameObject;
			}
		}
	}
	public void release(){
		// Child 0 must still hold a target here. The player gets its normal speed back and an
		// enemy its startspeed, then the held state is cleared on this node and both claws.
		if(transform.GetChild (0).GetComponent<CCraneTrigger>().target.tag.Equals("Player")){
			GameObject.Find("Player").GetComponent<CCharacterController>().isstop = false;
			GameObject.Find("Player").GetComponent<CCharacterController>().playerspeed = GameObject.Find("Player").GetComponent<CCharacterController>().speed;
		}
		if(transform.GetChild (0).GetComponent<CCraneTrigger>().target.tag.Equals("Enemy")){
			transform.GetChild (0).GetComponent<CCraneTrigger> ().target.GetComponent<CEnemyA2Controller> ().speed = transform.GetChild (0).GetComponent<CCraneTrigger> ().target.GetComponent<CEnemyA2Controller> ().startspeed;
		}
		ispick = false;
		target = null;
		for(int i=0;i<2;i++){
			transform.GetChild (i).GetComponent<CCraneTrigger> ().ispick = false;
			transform.GetChild (i).GetComponent<CCraneTrigger> ().target = null;
		}
	}
}
