/*
 * Keeps the root's "Switch_UI" shown only while a Player-tagged collider is in this trigger.
 * FixedUpdate clears isactive, the trigger callbacks that Unity runs after it in the same physics
 * step set it again, and Update applies the result.
 */
using UnityEngine;

public class CSwitchTriggeroutBody : MonoBehaviour {
    private bool isactive = false;
    private GameObject switchui;

	// Use this for initialization
	void Start () {
        switchui = this.transform.root.FindChild("Switch_UI").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
        if(switchui == null)
        {
            switchui = this.transform.root.FindChild("Switch_UI").gameObject;
        }
        if (switchui != null)
        {
            if (isactive)
            {
                if (!switchui.activeInHierarchy)
                {
                    switchui.gameObject.SetActive(true);
                }
            }
            else
            {
                if (switchui.activeInHierarchy)
                {
                    switchui.gameObject.SetActive(false);
                }
            }
        }
	}

    void FixedUpdate()
    {
        // If the player has left, no callback sets the flag back, so the next Update hides the UI.
        isactive = false;
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag.Equals("Player"))
        {
            isactive = true;
        }
    }

    void OnTriggerStay(Collider coll)
    {
        if (coll.tag.Equals("Player"))
        {
            isactive = true;
        }
    }

    void OnTriggerExit(Collider coll)
    {
    }
}
