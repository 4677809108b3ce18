/*
 * Spins an effect 5 degrees per frame while sinking it 0.005 units per elapsed ms, and destroys it
 * 1000 ms after Start.
 */
using UnityEngine;

public class CCoinEffects : MonoBehaviour {
	double timer;
	double starttimer;
	void Start () {
		starttimer=System.DateTime.Now.Ticks/10000+1000;
		timer=System.DateTime.Now.Ticks/10000;
	}
	
	void Update () {
		if (starttimer < System.DateTime.Now.Ticks / 10000) {
			Destroy(gameObject);
		} else {
			transform.Rotate(0,5,0);
			transform.position+=Vector3.down *(float)(System.DateTime.Now.Ticks/10000-timer)*0.005f;
		}
		timer=System.DateTime.Now.Ticks/10000;
	}
}
