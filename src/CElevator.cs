/*
 * Moves the object up in 0.1-unit steps until it has risen maxy, then down the same way, over and
 * over, and pauses while CUVAni is not done.
 */
using UnityEngine;

public class CElevator : MonoBehaviour {

	private double starttimer;
	private float targety;
	public float maxy = 6.0f;
	public float speed = 1.0f;
	private bool moveside = true;

	// Use this for initialization
	void Start () {
		starttimer = System.DateTime.Now.Ticks / 10000;
		targety = maxy;
		if (speed <= 0.0f) speed = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
		bool uivisible = false;

		if (!CUVAni.Instance.isdone) {
			uivisible = true;
		}

		if (!uivisible) {
			// Ticks / 10000 is milliseconds, so a step needs 20 / speed ms since the last one;
			// speed 2 gives 10 ms.
			if (System.DateTime.Now.Ticks / 10000 - starttimer >= 20.0f / speed) {
				if (moveside) {
					targety -= 0.1f;
					transform.position += Vector3.up * 0.1f;
					
					if (targety <= 0) {
						moveside = false;
					}
				}
				
				else {
					targety += 0.1f;
					transform.position += Vector3.down * 0.1f;
					
					if (targety >= maxy) {
						moveside = true;
					}
				}
				
				starttimer = System.DateTime.Now.Ticks / 10000;
			}
		}
	}
}
