/*
 * Pulses its material between a red tint and white, and on any collision powers off the parent
 * robot's animation controller and hides itself.
 */
using UnityEngine;

public class CRobotOffTriger : MonoBehaviour {
	private bool onoff = false;
	private float color = 0.6f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// color moves 0.1 per frame between about 0 and 0.6, reversing at each end.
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
		gameObject.GetComponent<MeshRenderer>().material.color = new Color(1,color,color,1);
	}

	void OnCollisionEnter(Collision coll){
		Debug.Log ("off");
		transform.parent.GetComponent<CRobotEnemyB01AniController> ().PowerOff ();
		gameObject.SetActive (false);
	}
}
