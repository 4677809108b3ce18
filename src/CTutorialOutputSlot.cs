/*
 * Lets the player drag an item from the slot area and drop it at a drop point to finish the output
 * tutorial. A click press over slotarea clones body and hides the quick-slot icons, and the clone
 * then follows the mouse on x only. On release, the clone either falls under physics and the
 * tutorial ends, or it is removed and the slot is restored for another try.
 */
using UnityEngine;

public class CTutorialOutputSlot : MonoBehaviour {
	GameObject uicamera;
	Ray ray;
	RaycastHit rayhit;
	GameObject item;
	bool ispick = false ;
	// Use this for initialization
	void Start () {
		Camera.main.GetComponent<CMainOpenScene>().quickslotitem(0);
		uicamera = GameObject.Find("Uicam");
	
		transform.root.FindChild("body").localPosition = new Vector3(0,0,0);
		transform.FindChild("flare 24").position = new Vector3(-65,36.0513f,26.9f);
	}
	
	// Update is called once per frame
	void Update () {
		
		ray = uicamera.camera.ScreenPointToRay (Input.mousePosition);
		if(Input.GetButtonDown("Fire1")&& Physics.Raycast(ray,out rayhit)){

			if(rayhit.transform.name.Equals("slotarea")){
				ispick = true;
				item = Instantiate(transform.FindChild("body").gameObject)as GameObject;
				
				for(int i =0 ;i< GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").childCount ; i++){
					GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").GetChild(i).gameObject.SetActive(false);
				}
				// The clone starts at the mouse's world x, 13.2 below the camera on y and at z 6.
				item.transform.position = new Vector3(Camera.main.GetComponent<CMainOpenScene>().GetWorldMousePosition().x,Camera.main.transform.position.y-13.2f,6);
				item.SetActive(true);
				transform.FindChild("flare 24").gameObject.SetActive(false);
			}
		}
		if(ispick){
			// Only x follows the mouse; y and z keep the values set on pickup.
			item.transform.position = new Vector3(Camera.main.GetComponent<CMainOpenScene>().GetWorldMousePosition().x,item.transform.position.y,item.transform.position.z);
			if(Input.GetButtonUp("Fire1"))
			{
	
				// A drop counts within 1 unit of droppoint on x, so x 4.5 with droppoint at 5
				// succeeds and x 6 does not.
				if(Mathf.Abs(item.transform.position.x-transform.FindChild("droppoint").position.x)<1)
				{
		
					item.rigidbody.useGravity = true;
					item.rigidbody.isKinematic = false;
					// The clone's first child is removed before it falls, and clearqucik empties
					// the quick slot.
					Destroy(item.transform.GetChild(0).gameObject);
					Camera.main.GetComponent<CMainOpenScene>().clearqucik();
					GameObject.Find("Player").GetComponent<CCharacterController>().istutorialpause =0 ;
					CUVAni.Instance.isdone = true;
					GameObject.Find("Player").animation.Play();
					Destroy(transform.root.gameObject);
				}
				else{
					// On a miss the clone is removed and the SteelBox icon and flare come back, so
					// a new press over slotarea can start another try.
					Destroy(item);
					item = null;
					GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelBox").gameObject.SetActive(true);
					transform.FindChild("flare 24").gameObject.SetActive(true);
				}
				ispick = false;
			}
		}
	}
}
