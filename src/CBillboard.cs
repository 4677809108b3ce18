using UnityEngine;

public class CBillboard : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns the sprite toward the main camera's position every frame.
		transform.LookAt(Camera.main.transform.position);
	}
}
