/*
 * Moves the object forward at a speed proportional to the milliseconds between frames, stands
 * still while CUVAni.isdone is false, and sets the Arrested animation to double speed.
 */
using UnityEngine;
using System;

public class CRunaway : MonoBehaviour {

	private double starttime;
	// Use this for initialization
	void Start () {
		starttime = System.DateTime.Now.Ticks / 10000;
		animation["Arrested"].speed = 2;
	}
	
	// Update is called once per frame
	void Update () {
		bool ispause = false;
		if (!CUVAni.Instance.isdone)
		{
			ispause = true;
		}
		if (!ispause) {
				// 1.5 * 0.004 gives 0.006 units per millisecond, so a 20 ms frame moves 0.12
				// units.
				transform.position += this.transform.forward * 1.5f * 0.004f * (float)(System.DateTime.Now.Ticks / 10000 - starttime);
		}
		starttime = System.DateTime.Now.Ticks / 10000;
	}
}
