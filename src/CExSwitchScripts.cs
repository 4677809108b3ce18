/*
 * Conveyor switch: when the player enters its trigger it opens the switch UI; button 2 sets the
 * parent conveyor's direction to 0, sets the switch UI state to 3 and hides this switch.
 */
using UnityEngine;

public class CExSwitchScripts : CSwitchScripts {
    void Start () {
        
	}
	
	void Update () {
	
	}

    public override void switchButton1() { }

    public override void switchButton2() {
        transform.parent.GetComponent<CConveyer>().direction = 0;
        GameObject.Find("UI_Switch").GetComponent<UISwitch>().state = 3;
        gameObject.SetActive(false);
    }

    public override void switchButton3() { }

   

    void OnTriggerEnter(Collider coll) {
        if (coll.tag.Equals("Player")) {
            showswitchui();
        }
    }
}
