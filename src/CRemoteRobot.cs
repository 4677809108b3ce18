/*
 * While CUVAni.Instance.isdone is true, a Fire1 release casts a ray from "Uicam". If the ray hits
 * an object named "On" or "Off", the script calls on or off with this object's name. The call goes
 * to the CTriggerRobot on the grandparent's "Body" child, and this object is then hidden.
 */
using UnityEngine;

public class CRemoteRobot : MonoBehaviour {
	protected Ray ray;
	protected RaycastHit hit;
	
	private GameObject ui;
	// Use this for initialization
	void Start () {
		ui = GameObject.Find("Uicam");
	}
	
	// Update is called once per frame
	void Update () {
		bool checkoff = false;
		if(!CUVAni.Instance.isdone){
			checkoff = true;	
		}	
		if(!checkoff){
			if(Input.GetButtonUp("Fire1")){
				ray = ui.camera.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit)){
					if(hit.transform.name.Equals( "On")){
						transform.parent.parent.FindChild("Body").GetComponent<CTriggerRobot>().on(name);
						gameObject.SetActive(false);
					}else if(hit.transform.name.Equals("Off")){
						transform.parent.parent.FindChild("Body").GetComponent<CTriggerRobot>().off(name);
						gameObject.SetActive(false);
					}
				}
			
			}
		}
	}
}
