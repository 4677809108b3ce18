using UnityEngine;

public class CRobotOnPlayerTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider coll){
		if(coll.tag.Equals("Player")){
			// Expects a sibling named "Body" carrying CRobot; the trigger fires once, then
			// disables itself.
			transform.parent.FindChild("Body").GetComponent<CRobot>().on("Blue");
			gameObject.SetActive(false);
		}
	}
}
