/*
 * Holds a rigidbody in place until the player's x reaches activex while within 20 units
 * vertically, then lets gravity drop it. The player's reset flag returns it to resetpos at rest,
 * and touching the player pushes the player 3 units back along its own x axis.
 */
using UnityEngine;

public class CSphere : MonoBehaviour {
	public float activex;
	public Vector3 resetpos = new Vector3();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GameObject.Find ("Player").GetComponent<CCharacterController>().reset) {
			reset();		
		}
		if (GameObject.Find ("Player").transform.position.x >= activex) {
			if (Mathf.Abs(transform.position.y-GameObject.Find("Player").transform.position.y)<=20) {
				rigidbody.useGravity=true;				
			}		
		}

	}
	public void reset(){
		transform.position = resetpos;
		rigidbody.useGravity = false;
		rigidbody.velocity = new Vector3 (0, 0, 0);
	}
	void OnCollisionEnter(Collision coll){
		if (coll.transform.tag.Equals ("Player")) {
			GameObject.Find("Player").transform.Translate(-3,0,0);		
		}	
	}
}
