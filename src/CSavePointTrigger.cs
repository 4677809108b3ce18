/*
 * Save point that asks before saving. Entering the trigger sets CUVAni.isdone to false and shows
 * the UI's save panel. Update then waits for a Fire1 release over savebutton, raycast through the
 * Uicam camera. That saves this position with CMainOpenScene, swaps the On/Off children, disables
 * the collider and unpauses. A point within 1 unit of the player at start begins as already saved.
 */
using UnityEngine;

public class CSavePointTrigger : MonoBehaviour {
	private bool isplayer;
	protected Ray ray;
	protected RaycastHit hit;
	private GameObject uicamera;
	private GameObject ui;
	private bool issaveon=true;
	public int saveNumber;
	// Use this for initialization
	void Awake () {

	}

	void Start () {

		ui = GameObject.Find("UI");
		uicamera = GameObject.Find ("Uicam").gameObject;
		if (Mathf.Abs(this.transform.position.x-GameObject.Find("Player").transform.position.x)<=1) {
			issaveon=false;
			this.transform.FindChild ("On").gameObject.SetActive (false);
			this.transform.FindChild ("Off").gameObject.SetActive (true);
			// Disabling the collider keeps OnTriggerEnter from reopening the save panel here.
			this.collider.enabled=false;
			CUVAni.Instance.isdone = true;
			isplayer=false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(ui.transform.FindChild ("save").gameObject.activeInHierarchy)
		{
			if(isplayer)
			{
				if(Input.GetButtonUp("Fire1"))
				{
					// The ray comes from the UI camera, so savebutton must be a collider in that
					// camera's view, and only the nearest hit is checked.
					ray = uicamera.camera.ScreenPointToRay(Input.mousePosition);
					if(Physics.Raycast(ray,out hit)){
						if(hit.transform.name.Equals("savebutton")){
							Camera.main.GetComponent<CMainOpenScene>().savepoint(this.transform.position);
							issaveon=false;
							this.transform.FindChild ("On").gameObject.SetActive(false);
							this.transform.FindChild ("Off").gameObject.SetActive(true);
							this.collider.enabled=false;
							CUVAni.Instance.isdone = true;
							ui.transform.FindChild ("save").gameObject.SetActive (false);
							isplayer=false;
						}
					}
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider coll){
		if (coll.tag.Equals ("Player")) {
			// Pauses objects that check CUVAni.isdone, such as rollers and runaways, until the
			// save button is pressed.
			CUVAni.Instance.isdone = false;
			ui.transform.FindChild ("save").gameObject.SetActive (true);
			isplayer = true;
		}
	}
	
	void OnTriggerStay(Collider coll){
		
	}
}
