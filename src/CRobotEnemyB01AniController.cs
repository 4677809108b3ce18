/*
 * Drives a robot's animation. PowerOn plays the power-on clip and sets state 1; from then on,
 * Update alternates Idle and Attack each time the current clip ends. PowerOff plays the power-off
 * clip and stops that loop. Clip speeds scale with the current level, and reset rewinds everything
 * whenever the player's controller flags a reset.
 */
using UnityEngine;

public class CRobotEnemyB01AniController : MonoBehaviour {
	private AnimationClip idle,attack,poweron,poweroff;
	private AnimationState attackstate,idlestate,animationstate;
	private int state=0;
	// Use this for initialization
	void Start () {
		idle=animation.GetClip ("Idle");
		attack=animation.GetClip ("Attack");
		poweron=animation.GetClip ("PowerOn");
		poweroff=animation.GetClip ("PowerOff");
		animationstate = animation["PowerOn"];
		// Each level adds 0.5 to the playback speed, so at level 2 PowerOn and Idle play 1 faster
		// than their base speed.
		animationstate.speed+=CLevelScripts.Instance.level*0.5f;
		attackstate = animation ["Attack"];
		// Attack speed is set outright rather than added to, so level 2 gives 2 + 1 = 3.
		attackstate.speed = 2+CLevelScripts.Instance.level*0.5f;
		idlestate = animation["Idle"];
		idlestate.speed+=CLevelScripts.Instance.level*0.5f;
	}
	
	// Update is called once per frame
	void Update () {
		if (GameObject.Find ("Player").GetComponent<CCharacterController> ().reset) {
			reset ();
		}
		if (state ==1&& (!animation.isPlaying)) {
			// animationstate still names PowerOn when the power-on clip ends, so the first switch
			// goes to Idle; after that, Idle and Attack take turns.
			if(!animationstate.name.Equals("Idle"))
			{
				animation.CrossFade("Idle");
				animationstate = idlestate;
			}else
			{
				animation.CrossFade("Attack");
				animationstate = attackstate;
			}
		}
	}
	public void PowerOn(){
		Debug.Log ("on");
		state = 1;
		animation.clip = poweron;
		animation.Play ();

	}
	public void PowerOff(){
		state = 0;
		animation.clip = poweroff;
		animation.Play ();
		
	}
	public void reset(){
		state = 0;
		animation.Play ("PowerOn");
		animationstate = animation ["PowerOn"];
		animationstate.time = 0;
		// Stopping after the rewind leaves the PowerOn clip at time 0. Nothing plays until PowerOn
		// or PowerOff is called.
		animation.Stop ();
		// Re-enables every child, including any trigger that deactivated itself on collision.
		for (int i = 0; i < this.transform.childCount; i++) {
			this.transform.GetChild(i).gameObject.SetActive (true);
		}

	}

}
