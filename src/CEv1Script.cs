/*
 * Elevator switch: when the player enters its trigger it opens the switch UI, and buttons 2 and 3
 * set the parent elevator's direction to 0 or 1, while button 1 does nothing.
 */
using UnityEngine;

public class CEv1Script : CSwitchScripts {
    void Start () {
	}
	
	void Update () {
	}
   
    public override void switchButton1() { }

    public override void switchButton2() {
        transform.parent.GetComponent<CAutoMovingElevator>().direction = 0;
    }

    public override void switchButton3() {
        transform.parent.GetComponent<CAutoMovingElevator>().direction = 1;
    }

   

    void OnTriggerEnter(Collider coll) {
        if (coll.tag.Equals("Player")) {
            showswitchui();
        }
    }
}
