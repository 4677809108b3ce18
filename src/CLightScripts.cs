/*
 * Drives a light from switches. Blue on and off enable or disable it, each spending one of
 * repeatcount changes until none remain. A blinking light's intensity follows the absolute cosine
 * of a phase that grows by offset each frame, scaled by its starting intensity.
 */
using UnityEngine;

public class CLightScripts : CTriggerConstruct {
	private bool isturnon;
	public float offset = 0.01f;
	private int leftcount;
	public bool isblink;
	private float fintensity;
	private float offsetintens;
	// Use this for initialization
	void Start () {
		isturnon = isauto;
		leftcount = repeatcount;
		fintensity = light.intensity;
	}
	
	// Update is called once per frame
	void Update () {
		bool ispause = false;
		
		if (CUVAni.Instance.isdone == false) {
			ispause = true;
		}
		if (!ispause) {
		if (light.enabled == true) {
			if(isblink){
				offsetintens+= offset;
				// With offset 0.01, one bright-dark-bright cycle takes about 314 frames.
				light.intensity = Mathf.Abs(Mathf.Cos(offsetintens)) * fintensity;
			}
		}
		}
	}
	public override bool isOn(){return isturnon;}
	public override void on(string switchcolor){
		if (switchcolor.Equals ("Blue")&&leftcount>0) {
			isturnon = true;
			light.enabled = isturnon;
			leftcount--;
		}
	}
	public override void off(string switchcolor){
		if (switchcolor.Equals ("Blue")&&leftcount>0) {
			isturnon = false;
			light.enabled = isturnon;
			leftcount--;
		}
	}
}
