/*
 * Plays an intro scene where the camera, a cart and the pogo player drift left together until the
 * camera hits EventTrigger. That trigger tips the cart, launches the player and slows time; Fire1
 * skips to Stage1.
 */
using UnityEngine;

public class CDirectMainCamera : MonoBehaviour {

	// Use this for initialization
	private double starttime;
	private float accelator;
	private bool isfixed;
	GameObject cart;
	GameObject playerpogo;
	void Start () {
		starttime = (System.DateTime.Now).Ticks / 10000;
		cart = GameObject.Find ("Obj_Asset_CartFullA01");
		playerpogo = GameObject.Find ("Unit_RobotA01@PogoStick");
	}
	
	// Update is called once per frame
	void Update () {
		// Marks the intro as done so scripts that pause on CUVAni keep running in this scene.
		if (!CUVAni.Instance.isdone) {
			CUVAni.Instance.isdone = true;
		}

		if (Input.GetButtonUp ("Fire1")) {
			Application.LoadLevel("Stage1");
		}

		if (!isfixed) {
			transform.position += Vector3.left * accelator * (float)((System.DateTime.Now).Ticks / 10000 - starttime) * ( 0.075f + CLevelScripts.Instance.level * 0.03f);
			cart.transform.position += Vector3.left * accelator * (float)((System.DateTime.Now).Ticks / 10000 - starttime) * (0.075f + CLevelScripts.Instance.level * 0.03f);
			playerpogo.transform.position += Vector3.left * accelator * (float)((System.DateTime.Now).Ticks / 10000 - starttime) * (0.075f + CLevelScripts.Instance.level * 0.03f);
			// accelator starts at 0 and grows by 0.0001 per frame up to 0.03; at level 1 and full
			// speed, a 16 ms frame moves 0.03 × 16 × 0.105 ≈ 0.05 units.
			if(accelator < 0.03f){
				accelator +=0.0001f;
			}
			starttime = (System.DateTime.Now).Ticks / 10000;
		} else {
			transform.position = new Vector3(playerpogo.transform.position.x, transform.position.y, transform.position.z);
		}
	}
	void OnTriggerEnter(Collider coll){
		if (coll.name.Equals ("EventTrigger")) {
			isfixed = true;
			Time.timeScale = 0.3f;
			Vector3 center = cart.transform.position;
			center.y -= 1.7f;
			cart.transform.RotateAround(center, new Vector3(0, 0, 1), 25);
			cart.transform.position += Vector3.up * 0.5f;
			playerpogo.rigidbody.isKinematic = false;
			playerpogo.rigidbody.AddForce(-200, 200, 0);
			playerpogo.animation.Play("Player_Run");
			// Disabling the collider keeps the event from firing again.
			coll.GetComponent<BoxCollider>().enabled = false;
		}
	}
}
