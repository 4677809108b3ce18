using UnityEngine;

public class CDestroyTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// The parent is removed, so the whole group goes when the player touches this.
	/// </summary>
	void OnTriggerEnter(Collider coll){
		if (coll.tag.Equals ("Player")) {
			Destroy(transform.parent.gameObject);
		}
	}
}
