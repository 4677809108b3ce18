/*
 * Robot power switch. When the player enters its trigger, it hands its settings and itself to the
 * UI_Switch panel. The panel's second button then powers off the parent robot, hides this switch
 * and sets the panel state to 3.
 */
using UnityEngine;

public class CRobotOnOffSwitch : CSwitchScripts {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	override public void switchButton1 ()
	{
	}

	override public void switchButton2 ()
	{
		transform.parent.GetComponent<CRobotEnemyB01AniController> ().PowerOff ();
		gameObject.SetActive (false);
		GameObject.Find ("UI_Switch").GetComponent<UISwitch> ().state = 3;
	}

	override public void switchButton3 ()
	{

	}
	
	void OnTriggerEnter(Collider coll){
		if(coll.tag.Equals("Player")){
			// Copies each child's active state onto the UI_Switch child at the same index, so
			// UI_Switch needs at least as many children, in matching order.
			for(int i=0;i<this.transform.childCount;i++){
				GameObject.Find ("UI_Switch").transform.GetChild(i).gameObject.SetActive(this.transform.GetChild(i).gameObject.activeInHierarchy);
			}
			GameObject.Find ("UI_Switch").GetComponent<UISwitch>().toggle = switchtoggle;
			GameObject.Find ("UI_Switch").GetComponent<UISwitch>().toggledir = toggledir;
			GameObject.Find ("UI_Switch").GetComponent<UISwitch>().state = 1;
			GameObject.Find ("UI_Switch").GetComponent<UISwitch>().switchobject = this.gameObject;
		}
	}
}
