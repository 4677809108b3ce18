using UnityEngine;

/// <summary>
/// Attached to the pause button, with no behaviour of its own.
/// </summary>
public class CPauseButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
