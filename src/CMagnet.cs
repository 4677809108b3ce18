/*
 * Carries the player with a magnet in three steps tracked by state. When the player is within 0.1
 * on x, it freezes the player's movement and physics. It then lifts the player 0.03 * speed per
 * frame until the vertical gap is 3.1 or less. Last, it moves magnet and player together toward
 * targetspot and releases the player there. Nothing runs while CUVAni is not done, and the
 * player's reset flag calls reset.
 */
using UnityEngine;

public class CMagnet : MonoBehaviour {

	public float targetspot;
	public int direction = 0;
	private int state = 0;
	private int dir = 0;
	public Vector3 originpos = new Vector3();
	public float speed = 1.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		bool uivisible = false;

		if (!CUVAni.Instance.isdone) {
			uivisible = true;
		}

		if (!uivisible) {			
			if (GameObject.Find ("Player").GetComponent<CCharacterController>().reset) {
				reset();
			}

			if (state == 0) {
				if (Mathf.Abs (GameObject.Find ("Player").transform.position.x - transform.position.x) <= 0.1f) {
					GameObject.Find ("Player").GetComponent<CCharacterController> ().isstop = true;
					GameObject.Find ("Player").rigidbody.useGravity = false;
					GameObject.Find ("Player").rigidbody.isKinematic = true;
					GameObject.Find ("Player").GetComponent<CCharacterController> ().playerspeed = 0.0f;
					state = 1;
				}
			}
			
			else if (state == 1) {
				if (Mathf.Abs (transform.position.y - GameObject.Find ("Player").transform.position.y) > 3.1f) {
					GameObject.Find ("Player").transform.position += Vector3.up * 0.03f * speed;
				}
				
				else {
					state = 2;
					dir = direction;
				}
			}
			
			// dir copies direction when the lift ends. A positive direction moves left and a
			// negative one moves right, at 0.015 * speed per frame. state stays 2 afterwards, so
			// the magnet does not grab again until reset.
			if (dir != 0 && state == 2) {
				transform.position += Vector3.left * 0.015f * direction * speed;
				GameObject.Find ("Player").transform.position += Vector3.left * 0.015f * direction * speed;
				
				if (Mathf.Abs (transform.position.x - targetspot) <= 0.1f) {
					dir = 0;
					GameObject.Find ("Player").rigidbody.isKinematic = false;
					GameObject.Find ("Player").GetComponent<CCharacterController> ().isstop = false;
					GameObject.Find ("Player").rigidbody.useGravity = true;
					GameObject.Find ("Player").GetComponent<CCharacterController> ().playerspeed = 0.015f;
				}
			}
		}
	}

	public void reset() {
		transform.position = originpos;
		state = 0;
		dir = 0;
		GameObject.Find ("Player").rigidbody.isKinematic = false;
		GameObject.Find ("Player").GetComponent<CCharacterController> ().isstop = false;
		GameObject.Find ("Player").rigidbody.useGravity = true;
		GameObject.Find ("Player").GetComponent<CCharacterController> ().playerspeed = 0.015f;
	}
}
