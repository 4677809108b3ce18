/*
 * Spins an object about a direction vector, taking its auto-start, direction and repeat count from
 * the CTriggerConstruct base. The angle per frame scales with elapsed milliseconds. Switch colors
 * passed to on and off start, stop or reverse the spin. reset restores the starting pose and
 * settings and zeroes the rigidbody's motion.
 */
using UnityEngine;
using System;

public class CRollerScripts : CTriggerConstruct {
	private bool ismoving;
	private Vector3 dir;
	private Vector3 startpos;
	private Vector3 startpivot;
	private int repeatc;
	// Use this for initialization
	void Start () {
		ismoving = isauto;
		dir = direction;
		repeatc = repeatcount;
		startpos = transform.position;
		startpivot = new Vector3(transform.rotation.eulerAngles.x,transform.rotation.eulerAngles.y,transform.rotation.eulerAngles.z);
	}
	
	// Update is called once per frame
	void Update () {
		bool ispause = false;
		// Rotation is skipped while CUVAni.isdone is false, except in scene index 1.
		if (!CUVAni.Instance.isdone)
		{
			ispause = true;
		}
		if (Application.loadedLevel == 1) {
			ispause=false;
		}
		if (!ispause) {
				if (ismoving) {
					// Ticks / 10000 turns 100-nanosecond ticks into milliseconds, so the angle is
					// speed times milliseconds since the last frame. At speed 0.1 and a 16 ms
					// frame that is 1.6 degrees.
					transform.Rotate (dir, speed * (float)(System.DateTime.Now.Ticks / 10000 - timestamp));
				}
		}
		// The timestamp updates even while paused, so resuming does not add the paused time as one
		// large turn.
		timestamp = System.DateTime.Now.Ticks / 10000;
	}

	void reset(){
		transform.position = startpos;
		transform.rotation = Quaternion.Euler (startpivot.x,startpivot.y,startpivot.z);
		ismoving = isauto;
		dir = direction;
		repeatc = repeatcount;
		// Needs a Rigidbody on this object.
		this.rigidbody.velocity = new Vector3 (0, 0, 0);
		this.rigidbody.angularVelocity = new Vector3 (0, 0, 0);
	}

	public override bool isOn ()
	{
		return ismoving;
	}

	public override void on (string switchcolor)
	{
		if (switchcolor.Equals("Yellow")) {
			ismoving = true;
			// Yellow and Green both negate dir, reversing the spin on every call, whether it comes
			// through on or off.
			dir.x*=-1;
			dir.y*=-1;
			dir.z*=-1;
		}
		if (switchcolor.Equals("Green")) {
			ismoving = true;
			dir.x*=-1;
			dir.y*=-1;
			dir.z*=-1;
		}
		if (switchcolor.Equals("Blue")) {
			ismoving = true;
		}
		if (switchcolor.Equals("Red")) {
			ismoving = false;
		}
	}

	public override void off (string switchcolor)
	{
		if (switchcolor.Equals("Yellow")) {
			ismoving = true;
			dir.x*=-1;
			dir.y*=-1;
			dir.z*=-1;
		}
		if (switchcolor.Equals("Green")) {
			ismoving = true;
			dir.x*=-1;
			dir.y*=-1;
			dir.z*=-1;
		}
		// Blue starts the spin through on and stops it through off; Red stops it in both.
		if (switchcolor.Equals("Blue")) {
			ismoving = false;
		}
		if (switchcolor.Equals("Red")) {
			ismoving = false;
		}

	}
}
