/*
 * Shows a UI element while the player is inside this trigger and hides it when the player leaves;
 * the element is looked up under the root's Switch_UI child by this object's own name, so the two
 * names must match.
 */
using UnityEngine;

public class ACSwitchControllTrigger : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag.Equals("Player"))
        {
            this.transform.root.FindChild("Switch_UI").FindChild( this.name).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Stay re-activates the element on every physics step, so it comes back if something else hid
    /// it while the player is still inside.
    /// </summary>
    void OnTriggerStay(Collider coll)
    {
        if (coll.tag.Equals("Player"))
        {
            this.transform.root.FindChild("Switch_UI").FindChild(this.name).gameObject.SetActive(true);
        }
    }
    void OnTriggerExit(Collider coll)
    {
        if (coll.tag.Equals("Player"))
        {
            this.transform.root.FindChild("Switch_UI").FindChild(this.name).gameObject.SetActive(false);
        }
    }
}
