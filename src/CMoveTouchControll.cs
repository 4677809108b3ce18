using UnityEngine;
using System;

public class CMoveTouchControll : MonoBehaviour {

	long starttime;
	long timer;
	public Vector3 dir = new Vector3(1.0f,0,0);
	public float speed=1.0f;
	public float waittime = 1.0f;
	private bool isend = false;
	// Use this for initialization
	void Start () {
		// The object starts at the x of the root's "start" child.
		transform.localPosition = new Vector3 (transform.root.FindChild ("start").localPosition.x, transform.localPosition.y, transform.localPosition.z);
		starttime = DateTime.Now.Ticks/10000L;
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
			if(isend)
			{
				if(timer>0)
				{
					// The pause counts down in milliseconds of real time.
					timer-=DateTime.Now.Ticks/10000L-starttime;
				}else 
				{
					isend=false;
					transform.localPosition = new Vector3 (transform.root.FindChild ("start").localPosition.x, transform.localPosition.y, transform.localPosition.z);
					
				}
			}
			else {
			// Once within 0.5 units of "end", or past it after a long step, it waits waittime seconds
			// and then jumps back to start.
			if (Mathf.Abs (transform.localPosition.x - transform.root.FindChild ("end").localPosition.x) > 0.5f && Mathf.Abs (transform.localPosition.x - transform.root.FindChild ("start").localPosition.x) < Mathf.Abs (transform.root.FindChild ("end").localPosition.x - transform.root.FindChild ("start").localPosition.x)) {
				// The step is elapsed milliseconds times speed times 0.01, so it moves against
				// dir.
				transform.position += dir * (starttime - DateTime.Now.Ticks / 10000L) * speed * 0.01f;
			}
				else {
					if(timer<=0)
					{
						isend=true;
						timer = (long)(waittime*1000);
					}
				}
			}
		}
		starttime = DateTime.Now.Ticks/10000L;
	}
}
