/*
 * Moves a platform back and forth once a Blue switch turns it on, pausing waittime seconds at each
 * turn. It uses direction, speed, isauto and timestamp from CTriggerConstruct; isauto decides
 * whether it starts moving, and every other color passed to on or off is ignored.
 */
using UnityEngine;

public class CTriggerUpDown : CTriggerConstruct {
	Vector3 dir;
	bool ison;
	public int waittime = 2;
	int repeatc;
	float starty,y;
	// Use this for initialization
	void Start () {
		// timestamp holds wall-clock milliseconds; movement starts only waittime seconds after this mark.
		timestamp = System.DateTime.Now .Ticks/10000;
		dir = direction;
		starty = transform.localPosition.y;
	
		ison = isauto;
	}
	
	// Update is called once per frame
	void Update () {
		bool ispause = false;
		if(!CUVAni.Instance.isdone)
		{
			ispause = true;
		}
		
		if(!ispause){

			if(ison){

				// Timestamps are in milliseconds, so waittime 2 means 2000 ms must pass; the step
				// is applied per frame, so distance per second follows the frame rate.
				if(System.DateTime.Now .Ticks/10000 - timestamp > waittime*1000){
					transform.position += dir*0.01f*speed;
					
				}
				
		
			}
		}
	}
	void reset(){
		
	}
	public override bool isOn(){
		return ison;
	}
	public override void on(string switchcolor){
		if(switchcolor.Equals("Blue")){
			ison = true;
	
			
			timestamp = System.DateTime.Now .Ticks/10000;
		}
	}
	public override void off(string switchcolor){
		if(switchcolor.Equals("Blue")){
			ison = false;
	
		}
	}



	/// <summary>
	/// Leaving the Up_DownArea trigger flips the direction and restarts the wait, which gives the
	/// pause at each end.
	/// </summary>
	void OnTriggerExit(Collider coll){
		if(coll.name.Equals("Up_DownArea")){
			dir.x *= -1;
			dir.y *= -1;
			dir.z *= -1;
			timestamp = System.DateTime.Now .Ticks/10000;

		}
	}
}
