/*
 * On any collision it removes its trail and guide children; if the collider is the Player, it
 * starts pogo mode on the Player's controller and destroys itself.
 */
using UnityEngine;

public class CPogoStick : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnCollisionEnter(Collision coll)
	{
		if(transform.FindChild("trail")!=null)
		{
			Destroy (transform.FindChild("trail").gameObject);
		}
		if(transform.FindChild("guide")!=null)
		{
			Destroy (transform.FindChild("guide").gameObject);
		}
		if (coll.transform.tag.Equals ("Player")) {
			GameObject.Find ("Player").GetComponent<CCharacterController> ().pogostart ();
			Destroy(gameObject);
		}
	}
}
