/*
 * Loops a demonstration of tapping the quick slot. After two seconds the hand touches and the icon
 * moves into slot1; after one more second the hand lifts; after two more the icon returns. Any
 * click release advances the surrounding CEventOBjectTrigger.
 */
using UnityEngine;

public class CTutorialInputSlotExample : MonoBehaviour {
	public int state;
	double timer;
	int step;
	float direction;
	// Use this for initialization
	void Start () {
		timer = System.DateTime.Now.Ticks/10000;
		Camera.main.GetComponent<CMainOpenScene>().clearconveyorbelt();
	}
	
	// Update is called once per frame
	void Update () {
		// Each step waits on timer, which is reset at every change, so one loop takes 2000 + 1000
		// + 2000 ms, about five seconds.
		if(step == 0)
		{
			if(System.DateTime.Now.Ticks/10000 - timer > 2000){
				transform.FindChild("nonetouch").gameObject.SetActive(false);
				transform.FindChild("Icon").gameObject.SetActive(false);
				transform.FindChild("touched").gameObject.SetActive(true);
				transform.FindChild("slot1").FindChild("Icon").gameObject.SetActive(true);
			

				timer = System.DateTime.Now.Ticks/10000;
				step = 1;
			}
			
		}
		else if(step == 1)
		{
			if(System.DateTime.Now.Ticks/10000 - timer > 1000){

				transform.FindChild("nonetouch").gameObject.SetActive(true);
				transform.FindChild("touched").gameObject.SetActive(false);
	
				timer = System.DateTime.Now.Ticks/10000;
				step = 2;
			}
		}
		else if(step == 2)
		{
			if(System.DateTime.Now.Ticks/10000 - timer > 2000){
				transform.FindChild("Icon").gameObject.SetActive(true);
				transform.FindChild("slot1").FindChild("Icon").gameObject.SetActive(false);
				timer = System.DateTime.Now.Ticks/10000;
				step = 0;
			}
		}
	}
	/// <summary>
	/// Checked in LateUpdate, after every Update of the frame; the release does not need to be over
	/// this object.
	/// </summary>
	void LateUpdate(){
			if(Input.GetButtonUp("Fire1"))
		{
			transform.root.GetComponent<CEventOBjectTrigger>().nextStep();
		}
	}
}
