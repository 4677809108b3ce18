using UnityEngine;

public class CMessagePopup : MonoBehaviour {
	/// <summary>
	/// Holds the message object this popup shows.
	/// </summary>
	public GameObject meesage;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
