/*
 * Maps three switch buttons to the parent CAutoMovingElevator's direction (-1, 0, 1). The switch
 * UI shows for as long as a Player-tagged collider stays in this trigger.
 */
using UnityEngine;

public class CButtonSwitch : CSwitchScripts {
	void Start () {
	}
	
	void Update () {
	}

	public override void switchButton1(){
		transform.parent.GetComponent<CAutoMovingElevator>().direction = -1;
	}
	public override void switchButton2(){
		transform.parent.GetComponent<CAutoMovingElevator>().direction = 0;
	}
	public override void switchButton3(){
		transform.parent.GetComponent<CAutoMovingElevator>().direction = 1;
	}
	void OnTriggerStay(Collider coll){
		if(coll.tag.Equals("Player")){
			showswitchui();
		}
	}
}
