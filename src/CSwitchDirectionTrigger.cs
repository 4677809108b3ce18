/*
 * Trigger that reverses the player's travel. A Player touching it flips
 * CCharacterController.gamedir, turns the player's root 180°, mirrors and turns "Chaster" if
 * present, and plays its sound. A switch with isfixed false deactivates itself once the sound
 * ends. A fixed switch hides its "G" child, waits 1000 ms of unpaused time, then shows "G" again
 * and can fire again. Nothing happens while CUVAni reports not done.
 */
using UnityEngine;
using System;

public class CSwitchDirectionTrigger : MonoBehaviour
{
    private bool isactive = false;

    public bool isfixed = false;

	long timer;
	long starttime;

	// Use this for initialization
	void Start ()
	{
		// Ticks divided by 10000 give milliseconds.
		starttime = System.DateTime.Now.Ticks/10000;
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool ispaused = false;
		if(!CUVAni.Instance.isdone)
		{
			ispaused = true;
		}
		if(!ispaused)
		{

	        if (isactive)
	        {
				// Counts down by the milliseconds since the last Update. starttime is refreshed
				// below even while paused, so paused time is never subtracted.
				if(timer > 0)
				{
					timer -= System.DateTime.Now.Ticks / 10000 - starttime;
				}
				else if (isfixed)
				{
					if(this.transform.FindChild("G") != null)
						this.transform.FindChild("G").gameObject.SetActive(true);
	                isactive = false;
				}
				if (!isfixed)
				{
					if (!this.audio.isPlaying)
					{
						this.gameObject.SetActive(false);
					}
				}

	        }
		}
		starttime = System.DateTime.Now.Ticks/10000;
	}

	void OnTriggerEnter(Collider coll)
	{
	}

	void OnTriggerStay(Collider coll)
	{
		if(CUVAni.Instance.isdone)
		{
	        if (!isfixed && coll.tag.Equals("Player") && !isactive)
	        {
				// Uses the root of the touching collider, so the CCharacterController must sit on
				// the player's root object.
				coll.transform.root.GetComponent<CCharacterController>().gamedir *= -1;
	            coll.transform.root.Rotate(0, 180, 0);

	            if(GameObject.Find("Chaster") != null)
	            {
	                Transform t = GameObject.Find("Chaster").transform;
					// Mirrors Chaster across the player on the x axis, e.g. player at 10 and
					// Chaster at 4 moves Chaster to 16.
					t.position += Vector3.right * 2 * (coll.transform.root.position.x - GameObject.Find("Chaster").transform.position.x);
	                GameObject.Find("Chaster").transform.Rotate(0, 180, 0);
	            }
	            
	            this.audio.Play();
	            isactive = true;
	        }
	        if (isfixed && coll.tag.Equals("Player") && !isactive)
	        {
				coll.transform.root.GetComponent<CCharacterController>().gamedir *= -1;
	            coll.transform.root.Rotate(0, 180, 0);

	            if (GameObject.Find("Chaster") != null)
	            {
	                Transform t = GameObject.Find("Chaster").transform;
					t.position += Vector3.right * 2 * (coll.transform.root.position.x - GameObject.Find("Chaster").transform.position.x);
	                GameObject.Find("Chaster").transform.Rotate(0, 180, 0);
	            }

				if(timer <= 0)
				{
					timer = 1000;
				}

				if(this.transform.FindChild("G") != null)
					this.transform.FindChild("G").gameObject.SetActive(false);
	            isactive = true;

	            this.audio.Play();
	        }
		}
    }
}
