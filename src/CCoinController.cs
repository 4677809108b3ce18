/*
 * Flies a coin toward the UI gold counter's "3" child, spinning it and moving along a fixed
 * direction at 0.015 units per elapsed ms. It is destroyed once within 1 unit of the target.
 * Motion holds while CUVAni is not done.
 */
using UnityEngine;

public class CCoinController : MonoBehaviour {
	bool isactive;
	double timer;
	double remaintime;
	double hidetimer;
	Vector3 targetpos;
	Vector3 direction;
	void Start () {
		timer = System.DateTime.Now.Ticks / 10000;

		// If the lookup below throws, targetpos keeps this -100000 marker, and Update retries the
		// lookup.
		targetpos = new Vector3 (-100000,0,0);
		direction=new Vector3(0,0,0);
		targetpos = GameObject.Find ("UI").transform.FindChild ("gold").FindChild ("3").position;
		direction = Vector3.Normalize (targetpos - transform.position);
	}
	
	void Update () {
		if (targetpos.x <= -100000) {
			if(GameObject.Find("UI")!=null)
				targetpos = GameObject.Find ("UI").transform.FindChild ("gold").FindChild ("3").position;
			direction = Vector3.Normalize (targetpos - transform.position);
		}
		bool ispaused = false;
		if (!CUVAni.Instance.isdone) {
			ispaused = true;
		}
		if (!ispaused) {
			if (Vector3.Distance (targetpos, transform.position) <= 1) {
				Destroy (gameObject);
			}
			else{
				transform.Rotate(0,(float)(System.DateTime.Now.Ticks / 10000-timer)*0.3f,0);
				// timer is reset at the end of each Update, so the turn and the step scale with
				// the time since the last frame.
				transform.position+=direction * (float)(System.DateTime.Now.Ticks / 10000 - timer) * 0.015f;
			}
		}
		timer = System.DateTime.Now.Ticks / 10000;
	}
	void OnCollisionEnter(Collision coll){
	}
	void OnTriggerEnter(Collider coll){
	}
}
