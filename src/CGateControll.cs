using UnityEngine;

public class CGateControll : MonoBehaviour {

	public bool isOpened = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame while the player's reset flag is set, which stays true until CMainLogic
		// clears it.
		if (GameObject.Find("Player").GetComponent<CCharacterController>().reset) {
			reset();
		}
	}

	/// <summary>
	/// Puts the gate back at its fixed local spot, closes it, and reactivates every sibling under
	/// the same parent.
	/// </summary>
	public void reset() {
		transform.localPosition = new Vector3(0.064125f, -1.4528f, 0.05f);
		isOpened = false;
				
		for (int i = 0; i < transform.parent.childCount; i++) {
			transform.parent.GetChild(i).gameObject.SetActive(true);
		}
	}
}
