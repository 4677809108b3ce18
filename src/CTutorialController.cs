/*
 * Loops an on-screen demonstration of dragging a bomb out of the first slot, driven by a step
 * counter and a millisecond timer. Step 0 waits one second, shows the touching hand, hides the
 * slot icon and marks the slot with activetutorialpoint. Step 1 waits two more seconds and shows
 * the left hint. Steps 2 and 3 slide the bomb and hand right and back. The end of step 3 restores
 * the idle look and starts again.
 */
using UnityEngine;

public class CTutorialController : MonoBehaviour {
	public int state;
	double timer;
	int step;
	float slideoffset;
	// Use this for initialization
	void Start () {
		timer = System.DateTime.Now.Ticks/10000;
	}
	
	// Update is called once per frame
	void Update () {
		// timer is reset on each change into steps 0 and 1, while steps 2 and 3 move a fixed
		// amount per frame, so their speed follows the frame rate.
		if(step == 0)
		{
			if(System.DateTime.Now.Ticks/10000 - timer > 1000){
				transform.FindChild("nonetouch").gameObject.SetActive(false);
				transform.FindChild("touched").gameObject.SetActive(true);
				transform.FindChild("slot1").FindChild("Icon").gameObject.SetActive(false);
				// The slot's world position is turned into screen coordinates with the Uicam
				// camera before it is handed over together with the bomb.
				Camera.main.GetComponent<CMainOpenScene>().activetutorialpoint( GameObject.Find("Uicam").camera.WorldToScreenPoint(transform.FindChild("slot1").position), transform.FindChild("bomb").gameObject);

				timer = System.DateTime.Now.Ticks/10000;
				step = 1;
			}

		}
		else if(step == 1)
		{
			if(System.DateTime.Now.Ticks/10000 - timer > 2000){
				transform.FindChild("touched").FindChild("left").gameObject.SetActive(true);
				step = 2;
			}
		}
		else if(step ==2)
		{
			// slideoffset tracks the slide distance. From 0 to -10 in 0.04 steps is 250 frames,
			// about 10 units right.
			if(slideoffset > -10){
				slideoffset -= 0.04f;
				transform.FindChild("bomb").position += Vector3.right*0.04f;
				transform.FindChild("touched").position += Vector3.right*0.04f;
			}
			else{
				transform.FindChild("touched").FindChild("left").gameObject.SetActive(false);
				transform.FindChild("touched").FindChild("right").gameObject.SetActive(true);
				step = 3;
			}
		}
		else if(step ==3)
		{
			// The return runs from about -10 back to 0, the same 10 units left, so each loop ends
			// where it began.
			if(slideoffset<0){
				slideoffset += 0.04f;
				transform.FindChild("bomb").position += Vector3.left*0.04f;
				transform.FindChild("touched").position += Vector3.left*0.04f;
			}
			else{
				transform.FindChild("nonetouch").gameObject.SetActive(true);
				transform.FindChild("slot1").FindChild("Icon").gameObject.SetActive(true);
				Camera.main.GetComponent<CMainOpenScene>().deactivetutorialpoint();
				transform.FindChild("bomb").gameObject.SetActive(false);
				timer = System.DateTime.Now.Ticks/10000;
				// The hand goes back to a fixed local position, so the next slide starts from the
				// same spot even if float steps left it slightly off.
				transform.FindChild("touched").localPosition = new Vector3(0.1392513f,-1.272354f,-5f);
				transform.FindChild("touched").FindChild("left").gameObject.SetActive(false);
				transform.FindChild("touched").FindChild("right").gameObject.SetActive(false);
				transform.FindChild("touched").gameObject.SetActive(false);
				step = 0;
			}
		}
	}
}
