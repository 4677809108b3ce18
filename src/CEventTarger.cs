/*
 * When this object collides with one named StartPoint, it resets the time scale to 1, keeps the
 * CReloadScripts instance alive across the load and loads Stage1.
 */
using UnityEngine;

public class CEventTarger : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	void Update () {
	
	}

	void OnCollisionEnter(Collision coll) {
		if (coll.transform.name.Equals ("StartPoint")) {
            Time.timeScale = 1;
            DontDestroyOnLoad(CReloadScripts.Instance);
			Application.LoadLevel("Stage1");
		}
	}
}
