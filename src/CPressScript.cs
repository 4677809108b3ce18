/*
 * Drives a press in a loop. It rests 3 seconds, then falls with a growing step until it is below
 * targety or hits a BackgoundBox. After waiting 1 second, it rises at speed times 0.01 per frame
 * until above postiony, then rests again. A Player touching its trigger is made kinematic and
 * moved 10 units down.
 */
using UnityEngine;
using System;

public class CPressScript : MonoBehaviour {
	double timer;
	public float postiony =0;
	public float targety =0;
	public float speed =0;
	int dir =0;
	float gravity=0;
	// Use this for initialization
	void Start () {
	timer = DateTime.Now.Ticks/10000L;
	}
	
	// Update is called once per frame
	void Update () {
		bool not_movetocontinue = false;
		if(!CUVAni.Instance.isdone)
		{
			not_movetocontinue = true;
		}
		if(!not_movetocontinue) 
		{
			if(DateTime.Now.Ticks/10000L-timer>3000 && dir == 0)
			{
				dir = -1;
			}
			if(dir<0)
			{
				// The fall step grows by 0.0098 each frame, so after 10 frames a step is 0.098
				// units.
				gravity +=0.0098f;
				transform.position+=Vector3.down*gravity;
				if(transform.position.y<targety)
				{
					dir =1;
					timer = DateTime.Now.Ticks/10000L;
					gravity =0;
				}
			}
		
		
			if(DateTime.Now.Ticks/10000L-timer>1000 && dir >0)
			{
				if(transform.position.y<=postiony)
				{
					transform.position+=Vector3.up*speed*0.01f;
			
				}
				else 
				{
					dir =0;
					timer = DateTime.Now.Ticks/10000L;
				}
			}
		}
	}
	void OnCollisionEnter(Collision coll)
	{
		if(coll.transform.tag.Equals("BackgoundBox"))
		{
			dir = 1;
			timer = DateTime.Now.Ticks/10000L;
			gravity =0;
		}
	}
	void OnTriggerEnter(Collider coll)
	{
		if(coll.tag.Equals("Player"))
		{
			GameObject.Find("Player").rigidbody.isKinematic = true;
			GameObject.Find("Player").transform.position+=Vector3.down*10.0f;

		}

	}
}
