/*
 * On a Fire1 release, casts a ray from the "Uicam" camera through the pointer. If it hits a
 * "RemoteControllerBlue" object, it hides the sibling "RightDoor" and gives control back to the
 * player. It also turns the player according to gamedir, moves the main and item cameras after the
 * player and plays "Take 001". Finally it hides this object, so the sequence runs only once.
 */
using UnityEngine;

public class CRemoteDoor : MonoBehaviour {
	protected Ray ray;
	protected RaycastHit hit;
	private GameObject uicamera;
	// Use this for initialization
	void Start () {
		uicamera = GameObject.Find("Uicam").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetButtonUp("Fire1")){
			// The ray comes from the UI camera, so a tap is matched against objects in that
			// camera's view.
			ray = uicamera.camera.ScreenPointToRay(Input.mousePosition);
			
			if(Physics.Raycast(ray, out hit)){
				if(hit.transform.tag.Equals("RemoteControllerBlue")){
					transform.parent.FindChild("RightDoor").gameObject.SetActive(false);
					GameObject.Find("Player").GetComponent<CCharacterController>().isstop = false;
					GameObject.Find("Player").GetComponent<CCharacterController>().iscontroll = false;
					if(GameObject.Find("Player").GetComponent<CCharacterController>().gamedir > 0){
						// A positive gamedir turns the player -90 degrees about y and a negative
						// one turns it +90; a zero gamedir leaves the rotation untouched.
						GameObject.Find("Player").transform.rotation = new Quaternion();
						GameObject.Find("Player").transform.Rotate(0.0f, -90.0f, 0.0f);
					}else if(GameObject.Find("Player").GetComponent<CCharacterController>().gamedir < 0){
						GameObject.Find("Player").transform.rotation = new Quaternion();
						GameObject.Find("Player").transform.Rotate(0.0f, 90.0f, 0.0f);
					}
					if(GameObject.Find("Player").GetComponent<CCharacterController>().gamedir < 0){
						// Both cameras are placed 9 units on x against gamedir, 20.5 above the
						// player and at a fixed depth. For example, a player at x 20, y 5 with
						// gamedir 1 puts them at (11, 25.5, 66.73615).
						Camera.main.transform.position = new Vector3(GameObject.Find("Player").transform.position.x+9.0f,
						                                             GameObject.Find("Player").transform.position.y+20.5f,
						                                            66.73615f
						                                            );
						GameObject.Find("ItemCamera").transform.position = new Vector3(GameObject.Find("Player").transform.position.x+9.0f,
						                                             GameObject.Find("Player").transform.position.y+20.5f,
						                                            66.73615f
						                                            );
					}else if(GameObject.Find("Player").GetComponent<CCharacterController>().gamedir > 0){
						Camera.main.transform.position = new Vector3(GameObject.Find("Player").transform.position.x-9.0f,
						                                             GameObject.Find("Player").transform.position.y+20.5f,
						                                            66.73615f
						                                            );
						GameObject.Find("ItemCamera").transform.position = new Vector3(GameObject.Find("Player").transform.position.x-9.0f,
						                                             GameObject.Find("Player").transform.position.y+20.5f,
						                                            66.73615f
						                                            );
					}
					GameObject.Find("Player").animation.Play("Take 001");
					// Deactivating this object stops its Update, so later taps do nothing.
					gameObject.SetActive(false);	
				}
			}
		}
	}
}
