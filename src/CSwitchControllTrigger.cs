/*
 * Shows the root's "Switch_UI" while a collider tagged Player is inside this trigger and hides it
 * when that collider leaves. The stay handler re-shows it on each physics step, so it comes back
 * if it is hidden while the player is still inside.
 */
using UnityEngine;

public class CSwitchControllTrigger : MonoBehaviour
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
		if(coll.tag.Equals("Player"))
		{
			this.transform.root.FindChild("Switch_UI").gameObject.SetActive(true);
		}
	}

	void OnTriggerStay(Collider coll)
	{
		if(coll.tag.Equals("Player"))
		{
			this.transform.root.FindChild("Switch_UI").gameObject.SetActive(true);
		}
	}

	void OnTriggerExit(Collider coll)
	{
		if(coll.tag.Equals("Player"))
		{
			this.transform.root.FindChild("Switch_UI").gameObject.SetActive(false);
		}
	}
}
