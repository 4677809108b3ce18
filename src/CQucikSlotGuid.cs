/*
 * Loops a touch-guide animation. It waits step1waittime seconds, stops the shockwave effect, and
 * slides the "Touch" child toward "Point" in the XY plane until they are within 0.5. It then waits
 * step2waittime seconds, replays the effect and returns Touch to its start. Waits are counted in
 * wall-clock milliseconds taken from DateTime ticks, and the loop pauses while
 * CUVAni.Instance.isdone is false.
 */
using UnityEngine;

public class CQucikSlotGuid : MonoBehaviour {
	public float step1waittime = 1.0f;
	public float step2waittime = 1.0f;
	public float movespeed = 1.0f;
	private long starttime;
	
	private long step1wait;
	private long step2wait;
	private int step;
	private Transform touchpoint;
	private Vector3 originpos;
	private Vector3 pointpos;
	private Vector3 dir;
	// Use this for initialization
	void Start () {
		step1wait = (long)(step1waittime*1000);
		step2wait = (long)(step2waittime*1000);
		starttime = System.DateTime.Now.Ticks/10000;
		touchpoint = transform.FindChild("Touch");
		pointpos = transform.FindChild("Point").position;
		dir = pointpos - touchpoint.position;	
		dir.Normalize();
		// The direction is normalized before z is zeroed, so its XY length can be under 1 when
		// Touch and Point sit at different depths.
		dir.z = 0;
		originpos = touchpoint.position;
	}
	
	// Update is called once per frame
	void Update () {
		bool checkoff = false;
		if(!CUVAni.Instance.isdone){
			checkoff = true;	
		}	
		if(!checkoff){
			if(step == 0){
				if(step1wait > 0){
					// This subtracts the milliseconds since the last frame. For example, 1000 ms
					// with 16 ms frames runs out after about 63 frames.
					step1wait -= System.DateTime.Now.Ticks/10000 - starttime;
				}else{
					transform.FindChild("Ring").FindChild("FX_UI_Hit").FindChild("FXM_Shockwave2").particleSystem.Stop();
					step1wait = (long)(step1waittime*1000);
					
					step++;
				}
			}else if(step == 1){
				Vector2 to = new Vector2(pointpos.x, pointpos.y);
				Vector2 from = new Vector2(touchpoint.position.x, touchpoint.position.y);
				if(Vector2.Distance(to,from) > 0.5f){
					touchpoint.position += dir*0.1f*movespeed;
				}else{
					step++;
				}
			}else if(step == 2){
				if(step2wait > 0){
					step2wait -= System.DateTime.Now.Ticks/10000 - starttime;
				}else{
					transform.FindChild("Ring").FindChild("FX_UI_Hit").FindChild("FXM_Shockwave2").particleSystem.Play();
					step2wait = (long)(step2waittime*1000);
					step = 0;	
					touchpoint.position = originpos;
					
				}
			}
		}
		// The stamp is taken every frame, even while paused, so paused time never counts against
		// the waits.
		starttime = System.DateTime.Now.Ticks/10000;
	}
}
