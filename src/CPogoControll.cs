/*
 * Bounces its rigidbody upward on contact: each collision enter or stay applies an upward force of
 * 1000, at most once per 100 ms, using a millisecond deadline kept in timer.
 */
using UnityEngine;

public class CPogoControll : MonoBehaviour {

	double timer;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider coll)
	{
		Debug.Log ("coll");
	}
	void OnTriggerStay(Collider coll)
	{
		Debug.Log ("coll");
	}
	void OnCollisionEnter(Collision coll)
	{
		if (System.DateTime.Now.Ticks / 10000L > timer) {
			rigidbody.AddForce (0, 1000, 0);
			timer = System.DateTime.Now.Ticks / 10000L + 100;
		}

	}
	void OnCollisionStay(Collision coll)
	{
		if (System.DateTime.Now.Ticks / 10000L > timer) {
			rigidbody.AddForce (0, 1000, 0);
			timer = System.DateTime.Now.Ticks / 10000L + 100;
		}
	}
}
