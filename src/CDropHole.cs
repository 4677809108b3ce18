using UnityEngine;

public class CDropHole : MonoBehaviour {

	// Use this for initialization
	public Vector3 dropposition = new Vector3();
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision coll){
		// Anything but the player that touches the hole is destroyed.
		if (!coll.transform.tag.Equals ("Player")) {
			Destroy (coll.gameObject);
		}
	}
}
