/*
 * A switch whose second button opens the sibling gate, hides the switch and sets the switch UI
 * state to 3; a player entering its trigger shows the switch UI.
 */
using UnityEngine;

public class CDoorScripts : CSwitchScripts {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public override void switchButton1(){
	}
	public override void switchButton2(){
		transform.parent.FindChild("gate").transform.localPosition = new Vector3(0.064125f, -1.4528f , 4.17f);
		transform.parent.FindChild("gate").GetComponent<CGateControll>().isOpened = true;
		gameObject.SetActive(false);
		GameObject.Find("UI_Switch").GetComponent<UISwitch>().state = 3;
	}
	public override void switchButton3(){
	}

	void OnTriggerEnter(Collider coll){
		if (coll.tag.Equals ("Player")) {
			showswitchui();
		}
	}
}
