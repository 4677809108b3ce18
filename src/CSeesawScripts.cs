/*
 * Holds a seesaw kinematic at originpos with a fixed (-90, 90, 0) rotation after each reset.
 * Physics takes over once it touches anything not tagged BackgoundBox. reset runs on every frame
 * that the player's controller flags a reset.
 */
using UnityEngine;

public class CSeesawScripts : MonoBehaviour {
	public Vector3 originpos = new Vector3();
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (GameObject.Find ("Player").GetComponent<CCharacterController> ().reset) {
			reset();
		}
	}
	
	public void reset(){
		this.rigidbody.isKinematic = true;
		this.transform.position = originpos;
		this.transform.rotation = new Quaternion ();
		this.transform.Rotate (-90, 90, 0);
	}

	void OnCollisionEnter(Collision coll){
		if (!coll.transform.tag.Equals ("BackgoundBox")) {
			this.rigidbody.isKinematic = false;
		}
	}
}
