/*
 * Counts down a limited number of uses for colored switch buttons and shows the remaining count on
 * a shared counter object. Start derives the use count from the scene's scaleswitch. Update
 * raycasts clicks through the UI camera; for a hit on a Blue, Green, Red or Yellow object it
 * toggles the Body children of the hit's root with that color. When the count runs out the switch
 * disables itself, and OnEnable and OnDisable move the counter into or out of view. No click is
 * handled while CUVAni.Instance.isdone is false.
 */
using UnityEngine;

public class CTriggerSwitch : MonoBehaviour {
    protected Ray ray;
    protected RaycastHit hit ;
	GameObject ui,countshow;
	private int controllcount;
        public int usecount = 1;
	void Start () {
		ui = GameObject.Find("Uicam");
		countshow = GameObject.Find("blank");
		countshow.transform.position = new Vector3(transform.position.x,transform.position.y+1,transform.position.z+3);

		// An odd scaleswitch gives usecount times scaleswitch, and an even one gives one more.
		// With usecount 2, scaleswitch 1 gives 2, scaleswitch 2 gives 5, and scaleswitch 0 gives
		// 1.
		controllcount = usecount* Camera.main.GetComponent<CMainOpenScene>().scaleswitch + (1+Camera.main.GetComponent<CMainOpenScene>().scaleswitch)%2;
		countshow.GetComponent<CShowSwitchCount>().setCount(controllcount);
	}
	void Update () {
		// Pulls the counter back beside the switch once it is 10 or more units away, keeping it 1
		// up on y and 3 forward on z.
		if(Vector3.Distance(countshow.transform.position,transform.position)>= 10)
		{
				countshow.transform.position = new Vector3(transform.position.x,transform.position.y+1,transform.position.z+3);
		}
		
		bool ispause = false;
		if(!CUVAni.Instance.isdone)
		{
			ispause = true;
		}
		


		if(!ispause&&Input.GetButtonUp("Fire1"))
		{
			ray= ui.camera.ScreenPointToRay (Input.mousePosition);
			if(Physics.Raycast(ray,out hit)){
				
				if(hit.transform.name.Equals("Blue")||hit.transform.name.Equals("Green")||hit.transform.name.Equals("Red")||hit.transform.name.Equals("Yellow"))
				{
					AudioSource[] audio=GameObject.Find("UI").GetComponents<AudioSource>();
					audio[3].Play();
					// Counts of 900 or more are never decremented, so such a switch never runs
					// out.
					if(controllcount<900)
						{
							controllcount--;
							countshow.GetComponent<CShowSwitchCount>().setCount(controllcount);
						}
					// Each child of the hit's root named Body must carry a CTriggerConstruct; a
					// Body that is on is switched off, otherwise on, with the hit's name passed as
					// the color.
					for(int i = 0 ;i< hit.transform.root.childCount ;i++)
					{	
							if(hit.transform.root.GetChild(i).name.Equals("Body")){
							if(hit.transform.root.GetChild(i).GetComponent<CTriggerConstruct>().isOn()){
								hit.transform.root.GetChild(i).GetComponent<CTriggerConstruct>().off(hit.transform.name);
							}
							else{
								hit.transform.root.GetChild(i).GetComponent<CTriggerConstruct>().on(hit.transform.name);
								
							}

						}

					}


						if(controllcount <= 0 )
						{
								countshow.transform.position = new Vector3(-1000,45,36);
								// SetActive(false) runs OnDisable, which moves the counter again,
								// so it ends at x -72 rather than -1000.
								this.gameObject.SetActive(false);
						}
					
				}
			}
	
		}
	}
	void OnDisable(){
		if(countshow != null)
				countshow.transform.position = new Vector3(-72,45,36);
	}

	void OnEnable(){
		if(countshow != null)
			countshow.transform.position = new Vector3(transform.position.x,transform.position.y+1,transform.position.z+3);
		
	}

}
