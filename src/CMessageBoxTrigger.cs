/*
 * Shows a child text message when the Player enters the trigger, then destroys its own object
 * delaytime seconds later, timed in milliseconds taken from DateTime ticks.
 */
using UnityEngine;
using System;

public class CMessageBoxTrigger : MonoBehaviour {
	public string message;
	public float delaytime =1.0f;
	double timer = 0;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(timer>0)
		{
			if(DateTime.Now.Ticks/10000L>timer)
			{
				Destroy(this.gameObject);
			}
		}
	}
	void OnTriggerEnter(Collider coll)
	{
		if (coll.tag.Equals ("Player")) 
		{
			transform.FindChild("message").gameObject.SetActive(true);
			transform.FindChild("message").GetComponent<TextMesh>().text = message.Replace("/return","\n");
			// The deadline is in milliseconds, so delaytime 1.0 gives now plus 1000; timer stays 0
			// until triggered.
			timer = DateTime.Now.Ticks/10000L+(double)(delaytime*1000);
		}
	}
}
