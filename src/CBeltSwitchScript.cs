/*
 * Switch for a conveyor: the three button handlers set the parent CConveyer direction to -1, 0 or
 * 1. When the player enters, it copies each child's active state onto the child with the same
 * index under UI_Switch, which must have at least as many children. It then passes the inherited
 * toggle settings and this object to UISwitch, setting its state to 1, so the UI buttons act on
 * this switch.
 */
using UnityEngine;

public class CBeltSwitchScript : CSwitchScripts
{
    // Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    public override void switchButton1()
    {
        this.transform.parent.GetComponent<CConveyer>().direction = -1;
    }
    public override void switchButton2()
    {
        this.transform.parent.GetComponent<CConveyer>().direction = 0;
    }
    public override void switchButton3()
    {
        this.transform.parent.GetComponent<CConveyer>().direction = 1;
    }
    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag.Equals("Player"))
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                GameObject.Find("UI_Switch").transform.GetChild(i).gameObject.SetActive(this.transform.GetChild(i).gameObject.activeInHierarchy);
            }
            GameObject.Find("UI_Switch").GetComponent<UISwitch>().toggle = switchtoggle;
            GameObject.Find("UI_Switch").GetComponent<UISwitch>().toggledir = toggledir;
            GameObject.Find("UI_Switch").GetComponent<UISwitch>().state = 1;
            GameObject.Find("UI_Switch").GetComponent<UISwitch>().switchobject = this.gameObject;
        }
    }
}
