using UnityEngine;

/// <summary>
/// On a crane's wire: once the runner has reached the crane's trigger point (isactive), the wire
/// knocks loose the bodies it hits, which then fall. The runner's reset disarms it.
/// </summary>
public class CHitPresentsTrigger : MonoBehaviour {
	public bool isactive;

	void Update () {
		if(GameObject.Find("Player").GetComponent<CCharacterController>().reset){
			isactive = false;
		}
	}

	void OnTriggerEnter(Collider coll){
		if(isactive && coll.rigidbody && !coll.tag.Equals("Player")){
			coll.rigidbody.isKinematic = false;
			coll.rigidbody.useGravity = true;
		}
	}
}
