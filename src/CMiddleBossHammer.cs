/*
 * Runs a boss that a Blue switch turns on: it plays PowerOn, then loops Idle and Attack and throws
 * two fireballs per Attack. Update pauses while CUVAni.Instance.isdone is false. decreaseHP counts
 * a hit only while no Dizz effect child is attached. When hp reaches zero, the chaser is shown
 * again, the whole root is destroyed, and the Player's controller leaves arcade mode with
 * isarcadeend set.
 */
using UnityEngine;

public class CMiddleBossHammer : CTriggerConstruct {
	public int hitpoint=3;
	int hp=3;
	AnimationClip idle;
	AnimationClip attack;
	AnimationClip poweron;
	AnimationClip poweroff;
	AnimationState attackstate;
	AnimationState idlestate;
	AnimationState poweronstate;
	AnimationState poweroffstate;
	AnimationState animationstate;

	int state = 0;
	bool active = false;
	public GameObject fireball;
	bool lefthammer = false;
	bool righthammer = false;
	GameObject chaser ;
	// Use this for initialization
	void Start () {
		idle = animation.GetClip ("Idle");
		attack = animation.GetClip ("Attack");
		poweron = animation.GetClip ("PowerOn");
		poweroff = animation.GetClip ("PowerOff");

		// animationstate tracks the current clip; it starts as PowerOn so that the state 0 check
		// can see that clip end.
		animationstate = animation ["PowerOn"];
		poweronstate = animation ["PowerOn"];
		poweroffstate = animation ["PowerOff"];
		attackstate = animation ["Attack"];
		idlestate = animation ["Idle"];

		hp = hitpoint;
	}
	
	// Update is called once per frame
	void Update () {
		// The chaser is looked up each frame until found, because on and the hp check both use it.
		if (chaser == null) {
			chaser = GameObject.Find ("Chaster");

		}
		bool not_movetocontinue = false;
		if(!CUVAni.Instance.isdone)
		{
			not_movetocontinue = true;
		}
		if(!not_movetocontinue) 
		{
			
			if (active) 
			{
				// State 0 waits for PowerOn to finish; in state 1 the boss alternates Idle and
				// Attack, switching each time the current clip stops playing.
				if (state==0 && animationstate.name.Equals ("PowerOn")&& !animation.isPlaying) 
				{
					state = 1;
					animation.clip = idle;
					
					animationstate = idlestate;

					animation.Play ();
				}

				if (state==1) 
				{
					if (animationstate.name.Equals ("Idle")&& !animation.isPlaying) 
					{
						animation.clip = attack;
						
						animationstate = attackstate;
						
						animation.Play ();
					}

					if(animationstate.name.Equals("Attack") && !animation.isPlaying)
					{
						animation.clip =idle;
						animationstate = idlestate;
						lefthammer = false;
						righthammer=false;
						animation.Play();
					}
					
					if(animationstate.name.Equals("Attack"))
					{
						// Fireballs launch at 35% and 82% of the Attack clip. The two flags limit
						// each launch to once per Attack and are reset when Attack ends. The
						// upward force gets a random extra of 0 to 99.
						if(animationstate.normalizedTime>=0.35f && !lefthammer)
						{

							lefthammer =true;
							GameObject g = Instantiate (fireball) as GameObject;
								

							g.transform.position = transform.position+Vector3.right;
							float t = UnityEngine.Random.Range(0,100);
							g.rigidbody.AddForce(380,100+t,0);
							g.GetComponent<FX_AutoClear>().enabled = true;

						}
						if(animationstate.normalizedTime>=0.82f && !righthammer)
						{
							//fire
							righthammer =true;
							GameObject g = Instantiate (fireball) as GameObject;
							
							g.transform.position = transform.position+Vector3.right;
							float t = UnityEngine.Random.Range(0,100);
							g.rigidbody.AddForce(350,100+t,0);
							g.GetComponent<FX_AutoClear>().enabled = true;
						}
							
						
					}
				}
				
			}
			if(hp<=0)
			{
				chaser.SetActive(true);
				Destroy(transform.root.gameObject);
				GameObject.Find("Player").GetComponent<CCharacterController>().isarcade=false;
				GameObject.Find("Player").GetComponent<CCharacterController>().isarcadeend=true;
			}
		}
	}
	public void decreaseHP()
	{
		if (transform.FindChild ("Dizz") == null) {
			// A hit counts only when no Dizz child exists; the spawned effect, named Dizz, then
			// blocks further hits while it stays attached.
			hp --;
			GameObject g = Instantiate(GameObject.Find("GameEffectCommon").transform.FindChild("Fx_CG_Dizziness_boss").gameObject) as GameObject;
			g.transform.parent = transform;
			g.transform.localPosition = new Vector3 (0, 2.2f, 0.9f);
			g.name="Dizz";
			g.SetActive (true);
		
		}
	}
	public override bool isOn ()
	{
		return false;
	}

	public override void on (string switchcolor)
	{
		if(switchcolor.Equals("Blue"))
		{
			animation.Play();
			active = true;
			chaser.SetActive(false);
			GameObject.Find("Player").GetComponent<CCharacterController>().isarcade=false;
		}
	}
	
	public override void off (string switchcolor)
	{
		if(switchcolor.Equals("Blue"))
		{
			active = false;
		}
	}
}
