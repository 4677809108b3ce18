/*
 * Ends the input-slot tutorial when the player releases a click over the object named slotarea.
 */
using UnityEngine;

public class CTutorialInputSlot : MonoBehaviour {
	GameObject uicamera;
	Ray ray;
	RaycastHit rayhit;
	// Use this for initialization
	void Start () {
		uicamera = GameObject.Find("Uicam");
		// Every icon in the quick slot is hidden at start.
		for(int i =0 ;i< GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").childCount ; i++){
			GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").GetChild(i).gameObject.SetActive(false);
		}

	}
	
	// Update is called once per frame
	void Update () {
		
		ray = uicamera.camera.ScreenPointToRay (Input.mousePosition);
		if(Input.GetButtonUp("Fire1")&& Physics.Raycast(ray,out rayhit)){
			if(rayhit.transform.name.Equals("slotarea")){
				GameObject.Find("Player").GetComponent<CCharacterController>().istutorialpause=0;
				
				// Setting isdone back to true lifts the pause for scripts that check
				// CUVAni.Instance.isdone, and the player's animation is resumed.
				CUVAni.Instance.isdone = true;
				GameObject.Find("Player").animation.Play();
				Camera.main.GetComponent<CMainOpenScene>().quickslotitem(0);
				// Destroying the root removes the whole tutorial, this script included.
				Destroy(transform.root.gameObject);
			}
		}
	}
}
