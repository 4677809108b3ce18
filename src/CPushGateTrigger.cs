using UnityEngine;

public class CPushGateTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Fires every physics step while the push point stays inside, so on("Blue") is sent repeatedly
	/// rather than once.
	/// </summary>
	void OnTriggerStay(Collider coll)
	{
		if (coll.name.Equals ("Push_Point")) {
			transform.parent.FindChild("Body").GetComponent<CTriggerConstruct> ().on ("Blue");
		}

	}
	/// <summary>
	/// Same signal as the trigger path, for when the push point hits a solid collider instead of a
	/// trigger.
	/// </summary>
	void OnCollisionStay(Collision coll)
	{
		if (coll.transform.name.Equals ("Push_Point")) {
			transform.parent.FindChild("Body").GetComponent<CTriggerConstruct> ().on ("Blue");
		}
	}
}
