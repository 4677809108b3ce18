/*
 * Loops a demonstration of dragging an item out of the first slot and dropping it at a drop point.
 * Step 0 waits firstdelaytime seconds, shows the touching hand and marks slot1 and body through
 * activetutorialpoint. Step 1 waits secdelaytime and shows the left hint. Step 2 slides body and
 * hand right until body is over droppoint, then lets body fall under physics. Step 3 waits
 * thirddelaytime, freezes and hides body and resets the hands before starting over; any click
 * release advances the surrounding CEventOBjectTrigger.
 */
using UnityEngine;

public class CTutorialOutputExample : MonoBehaviour {
	int state;
	double timer;
	int step;
	float direction;
	Transform droppointtrans;
	public float firstdelaytime = 1;
	public float secdelaytime = 1;
	public float thirddelaytime = 1;
	// Use this for initialization
	void Start () {
		timer = System.DateTime.Now.Ticks/10000;
		droppointtrans = transform.FindChild("droppoint");
	}
	
	// Update is called once per frame
	void Update () {
		if(step == 0)
		{
			// Delays are in seconds and timer is in milliseconds, so firstdelaytime 1 waits 1000
			// ms.
			if(System.DateTime.Now.Ticks/10000 - timer > firstdelaytime * 1000){
				transform.FindChild("nonetouch").gameObject.SetActive(false);
				transform.FindChild("touched").gameObject.SetActive(true);
				transform.FindChild("slot1").FindChild("Icon").gameObject.SetActive(false);
				Camera.main.GetComponent<CMainOpenScene>().activetutorialpoint( GameObject.Find("Uicam").camera.WorldToScreenPoint(transform.FindChild("slot1").position), transform.FindChild("body").gameObject);
				
				timer = System.DateTime.Now.Ticks/10000;
				step = 1;
			}
			
		}
		else if(step == 1)
		{
			if(System.DateTime.Now.Ticks/10000 - timer > secdelaytime * 1000){
				transform.FindChild("touched").FindChild("left").gameObject.SetActive(true);
				step = 2;
			}
		}
		else if(step ==2)
		{
			// Body only moves right, so it must start left of droppoint. The 0.04 step is smaller
			// than the 0.2-wide window around droppoint, so body cannot jump over it.
			if(Mathf.Abs(droppointtrans.position.x - transform.FindChild("body").position.x) >0.1f){
				transform.FindChild("body").position += Vector3.right*0.04f;
				transform.FindChild("touched").position += Vector3.right*0.04f;
			}
			else{
				step = 3;
				// The idle hand is placed where the dragging hand stopped, so the hand appears to
				// let go there.
				transform.FindChild("nonetouch").position = transform.FindChild("touched").position;

				transform.FindChild("body").rigidbody.useGravity = true;
				transform.FindChild("body").rigidbody.isKinematic = false;

				transform.FindChild("nonetouch").gameObject.SetActive(true);

				transform.FindChild("touched").FindChild("left").gameObject.SetActive(false);
				transform.FindChild("touched").FindChild("right").gameObject.SetActive(false);
				transform.FindChild("touched").gameObject.SetActive(false);

				timer = System.DateTime.Now.Ticks/10000;
				
			}
		}
		else if(step ==3)
		{
			if(System.DateTime.Now.Ticks/10000 - timer > thirddelaytime * 1000){
				
				// Rotation is reset to identity and then turned -90 about y, undoing any tumble
				// from the fall before physics is switched off again.
				transform.FindChild("body").rotation = Quaternion.identity;
				transform.FindChild("body").Rotate(0,-90,0);	
				transform.FindChild("body").rigidbody.useGravity = false;
				transform.FindChild("body").rigidbody.isKinematic = true;
				transform.FindChild("slot1").FindChild("Icon").gameObject.SetActive(true);
				Camera.main.GetComponent<CMainOpenScene>().deactivetutorialpoint();
				transform.FindChild("body").gameObject.SetActive(false);
				timer = System.DateTime.Now.Ticks/10000;
				transform.FindChild("nonetouch").localPosition = new Vector3(0.1392513f,-1.272354f,-5f);
				transform.FindChild("touched").localPosition = new Vector3(0.1392513f,-1.272354f,-5f);

				step = 0;
			}
		}
	}

	void LateUpdate(){
		if(Input.GetButtonUp("Fire1"))
		{
			transform.root.GetComponent<CEventOBjectTrigger>().nextStep();
		}
	}
}
