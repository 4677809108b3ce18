/*
 * Pulses its material between yellow and white, and on any collision powers on the parent robot's
 * animation controller, then deactivates itself until that controller's reset re-enables it.
 */
using UnityEngine;

public class CRobotOnTrigger : MonoBehaviour {
	private bool onoff = false;
	private float color = 0.6f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (onoff) {
			if (color < 0.6f) {
				color+=0.1f;
			}else{
				onoff = false;
			}
		}else{
			if(color>0.0f){
				color-=0.1f;
			}else{
				onoff = true;
			}
		}
		gameObject.GetComponent<MeshRenderer>().material.color = new Color(1,1,color,1);
	}
	
	void OnCollisionEnter(Collision coll){
		transform.parent.GetComponent<CRobotEnemyB01AniController> ().PowerOn ();
		gameObject.SetActive (false);
	}
	void OnCollisionExit(Collision coll){
		
	}
}
