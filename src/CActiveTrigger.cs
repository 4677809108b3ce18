/*
 * On the player's first entry, each child swaps its "Dummy" object for its "Active" object. Then
 * every root child named Body has its CTriggerConstruct turned on or off for switchcolor,
 * depending on isswitchon. The isactive latch makes the trigger fire only once, and every child
 * must own both Dummy and Active.
 */
using UnityEngine;

public class CActiveTrigger : MonoBehaviour
{
    private bool isactive = false;
    public bool isswitchon = true;
    public string switchcolor = "Blue";
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag.Equals("Player") && !isactive)
        {
            isactive = true;
            for (int i = 0; i < this.transform.childCount; i++)
            {
                this.transform.GetChild(i).FindChild("Dummy").gameObject.SetActive(false);
                this.transform.GetChild(i).FindChild("Active").gameObject.SetActive(true);
            }
            for (int i = 0; i < this.transform.root.childCount; i++)
            {
                if (this.transform.root.GetChild(i).name.Equals("Body"))
                {
                    if (isswitchon)
                    {
                        this.transform.root.GetChild(i).GetComponent<CTriggerConstruct>().on(switchcolor);
                    }
                    else
                    {
                        this.transform.root.GetChild(i).GetComponent<CTriggerConstruct>().off(switchcolor);
                    }
                }
            }
        }
    }
}
