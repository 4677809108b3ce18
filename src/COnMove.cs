using UnityEngine;

public class COnMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnCollisionEnter(Collision coll)
	{
		// Landing on this object clears the player's fall-off flag and stops the player.
		if (coll.transform.tag == ("Player")) {
			GameObject.Find ("Player").GetComponent<CCharacterController> ().isfalloff = false;
			GameObject.Find("Player").rigidbody.velocity = new Vector3(0,0,0);
		}

	}
}
