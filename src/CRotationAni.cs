using UnityEngine;

public class CRotationAni : MonoBehaviour {
	private double timer = 0.0;
	public float direction = 1.0f;
	public float speed = 1.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns by a fixed amount per frame, so spin speed follows the frame rate.
		transform.Rotate (0, 0, direction * speed);
	}
}
