/*
 * Piston switched by Blue. While active and not paused it moves down until it touches "downline",
 * waits waittime seconds, rises until "upline", then turns anglesetting degrees about axis before
 * descending again.
 */
using UnityEngine;

public class CTickTickTickController : CTriggerConstruct
{
	int state = 0;
	float angle;
	bool active = false;
	long starttime;
	long timer;
	public float pistolspeed = 1;
	public float anglespeed = 1;
	public float waittime = 1;
	public float anglesetting = 90;

	public Vector3 axis = new Vector3(0, 1, 0);
	Vector3 dir;
	
	// Use this for initialization
	void Start ()
	{
		starttime = System.DateTime.Now.Ticks/10000;
		dir = Vector3.down;
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool ispause = false;
		if(!CUVAni.Instance.isdone)
		{
			ispause = true;
		}
		if(!ispause)
		{
			if(active)
			{
				if(state == 0)
				{
					this.transform.position += dir * pistolspeed * 0.01f;
				}
				if(state == 1)
				{
					if(timer > 0)
					{
						// Subtracts the milliseconds since the previous Update. starttime is
						// refreshed every frame, paused ones included, so pauses do not use up the
						// wait.
						timer -= System.DateTime.Now.Ticks/10000 -starttime;
					}
					else
					{
						this.transform.position += dir * pistolspeed * 0.01f;
					}
				}
				if(state == 2)
				{
					if(angle > 0)
					{
						// Turns anglespeed*0.1 degrees per frame; anglesetting 90 with anglespeed
						// 1 takes 900 frames.
						angle -= anglespeed * 0.1f;
						this.transform.Rotate(axis.x*anglespeed*0.1f,axis.y*anglespeed*0.1f, axis.z*anglespeed*0.1f);
					}
					else
					{
						state = 0;
						dir = Vector3.down;
						angle = 0;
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
		if(coll.name.Equals("downline") && active)
		{
			if(state == 0)
			{
				state = 1;
				dir = Vector3.up;
				// waittime is in seconds; 1.5 gives 1500 ms.
				timer = (long)(waittime*1000);
			}
		}

		if(coll.name.Equals("upline") && active)
		{
			if(state == 1)
			{
				state = 2;
				dir = Vector3.zero;
				angle = anglesetting;
			}
		}
	}
	
	public override bool isOn() {
		return active;
	}
	
	public override void on(string switchcolor) {
		if(switchcolor.Equals("Blue"))
		{
			active = true;
		}
	}
	
	public override void off(string switchcolor) {
		if(switchcolor.Equals("Blue"))
		{
			active = false;
		}
	}
}
