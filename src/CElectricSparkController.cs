using UnityEngine;

/// <summary>
/// Spawns Fx_CG copies under this object every gentime seconds, repeatcount times in all.
/// </summary>
public class CElectricSparkController : CTriggerConstruct {

	//각 오브젝트마다 fx가 재생되는 시간
	public float gentime = 5;
	
	private bool isactive;
	//발생 개수
	private int repeatc;
	
	private double settimer;
	private double starttimer;
	private GameObject fx;
	// Use this for initialization
	void Start () {
		starttimer = (System.DateTime.Now).Ticks / 10000;
		settimer = gentime * 1000;
		fx = transform.parent.FindChild("Fx_CG").gameObject;
		isactive = isauto;
		repeatc = repeatcount;
	}
	
	// Update is called once per frame
	void Update () {
		bool ispause = false;
		if(!CUVAni.Instance.isdone){
			ispause =true;
		}
		
		if(!ispause){
			if (repeatc > 0 && isactive) {
				if (settimer <= 0) {
					// The first spark comes only after gentime has run out, since the timer starts
					// full.
					GameObject fire = (GameObject)Instantiate (fx);
					fire.transform.parent = transform;
					fire.transform.localPosition = new Vector3(0, -8, 0);
					fire.SetActive (true);
					
					settimer = gentime * 1000;
					repeatc--;
				}
				// settimer counts down in milliseconds from gentime times 1000.
				settimer -= (System.DateTime.Now).Ticks / 10000 - starttimer; 
			}
		}
		// Refreshed during a pause too, so the paused time is not counted down.
		starttimer = (System.DateTime.Now).Ticks / 10000;
	}
	public override bool isOn(){
		return isactive;
	}
	
	public override void on(string switchcolor){
		if (switchcolor.Equals ("Blue")) {
			isactive = true;
		}
	}
	public override void off(string switchcolor){
		if (switchcolor.Equals ("Blue")) {
			isactive = false;
		}
	}
}
