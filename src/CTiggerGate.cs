/*
 * Gate that a Blue switch raises 4 units and lowers back to its saved local position, with a
 * one-second cooldown between changes. When closetimer is above 0, an open gate closes by itself
 * after that many seconds of unpaused time.
 */
using UnityEngine;

public class CTiggerGate : CTriggerConstruct
{
	Vector3 dir;
	bool ison = false;
	int repeatc;
	public bool isopend = false;
	public float closetimer = 0;
	long timer;
	long lastframetime;
	
	// Use this for initialization
	void Start ()
	{
		// Saved before the optional raise below, so closing always returns the gate to its
		// starting local position.
		startpostion = this.transform.localPosition;
		ison = isopend;
		dir = direction;

		if(closetimer > 0)
		{
			timer = (long)(closetimer*1000);
		}
		else
		{
			// Without a close time, the timer is set far above 99000, so Update never counts it
			// down and the gate stays open until off.
			timer = 9999999999999999;
		}

		if(ison)
		{
			this.transform.position += Vector3.up * 4;
			timestamp = System.DateTime.Now.Ticks/10000;
		}

		if (GameObject.Find ("Player").GetComponent<CCharacterController> ().reset) {
			reset ();
		}
		lastframetime = System.DateTime.Now.Ticks/10000;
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
			// closetimer 2.5 gives 2500 ms, counted down by the real time between frames.
			// lastframetime is refreshed even while paused, so paused time is not counted.
			if(ison && timer <= 99000)
			{
				if(timer > 0)
				{
					timer -= System.DateTime.Now.Ticks/10000-lastframetime;
				}
				else
				{
					ison = false;
					this.transform.localPosition = (Vector3)startpostion;
					timestamp = System.DateTime.Now.Ticks/10000 + 1000;
					this.audio.Play();
				}
			}
		}
		lastframetime = System.DateTime.Now.Ticks/10000;
	}
	
	private void reset ()
	{
	}
	
	public override bool isOn ()
	{
		return ison;
	
	}
	
	public override void on (string switchcolor)
	{
		if (switchcolor.Equals ("Blue")) {	
			if (System.DateTime.Now.Ticks / 10000 > timestamp) {
				ison = true;
				this.transform.position += Vector3.up * 4;
				if(closetimer > 0)
				{
					timer = (long)(closetimer*1000);
				}
				else
				{
					timer = 9999999999999999;
				}
				
				timestamp = System.DateTime.Now.Ticks / 10000 + 1000;
				this.audio.Play ();
			}
		}
	}
	
	public override void off (string switchcolor)
	{
		if (switchcolor.Equals ("Blue")) {
			if (System.DateTime.Now.Ticks / 10000 > timestamp) {
				ison = false;
				this.audio.Play ();
				this.transform.localPosition = (Vector3)startpostion;
				timestamp = System.DateTime.Now.Ticks / 10000 + 1000;
			}
		}
	}
}
