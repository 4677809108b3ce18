/*
 * Boss that cycles its Idle and Attack clips after PowerOn, with more attacks between idles as its
 * hit points drop. It calls PowerOff once they reach zero. Update works only while state is 1 and
 * no clip is playing, so each choice happens at the end of a clip. decreaseHP is rate limited, and
 * PowerOff notifies the parent's CBossGame component.
 */
using UnityEngine;

public class CBossCharacter : MonoBehaviour {

	public int maxHitPoint = 3;

	public float speed = 1.0f;

	private int hitPoint;

	AnimationClip idle;

	AnimationClip attack;

	AnimationClip poweron;

	AnimationClip poweroff;

	private int state = 0;
	
	private int count = 0;

	private AnimationState attackstate;	
	
	private AnimationState idlestate;

	private AnimationState animationstate;

	private double checktimer;

	// Use this for initialization
	void Start ()
	{
		idle = animation.GetClip("Idle");
		attack = animation.GetClip("Attack");
		poweron = animation.GetClip("PowerOn");
		poweroff = animation.GetClip("PowerOff");

				animationstate = animation["PowerOn"];

				// Each difficulty level makes the PowerOn clip play 0.5 faster, so level 2 runs it
				// at 2.0.
				animationstate.speed += CLevelScripts.Instance.level*0.5f;

				attackstate = animation["Attack"];

				idlestate = animation["Idle"];

				hitPoint = maxHitPoint;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(state == 1)
		{
			if(!animation.isPlaying)
			{
				// With the default maxHitPoint of 3, this branch covers hitPoint 3 and 2 and
				// simply alternates Idle and Attack. The next branch then applies only when
				// maxHitPoint is larger.
				if(hitPoint >= maxHitPoint-1)
				{
						if(!animationstate.name.Equals("Idle"))
						{
							animation.CrossFade("Idle");
							animationstate = idlestate;
						}
						else
						{
							animation.CrossFade("Attack");
							animationstate = attackstate;
						}
				}
				else if(hitPoint >= 2)
				{
					if(!animationstate.name.Equals("Idle"))
					{
						// Starting after Idle with count 0, the sequence is Attack, Attack with
						// count 1, Attack with count 2, then Idle, which gives three attacks per
						// idle.
						if(count > 1)
						{
							animation.CrossFade("Idle");
							animationstate = idlestate;
							count = 0;
						}
						else
						{
							animation.CrossFade("Attack");
							animationstate = attackstate;
							count++;
						}
					}
					else
					{
						animation.CrossFade("Attack");
						animationstate = attackstate;
					}
				}
				else if(hitPoint == 1)
				{
					if(!animationstate.name.Equals("Idle"))
					{
						// With the higher threshold the boss plays four attacks between idles.
						// count is not reset when the hit point band changes, so the first cycle
						// in a new band can be shorter.
						if(count > 2)
						{
							animation.CrossFade("Idle");
							animationstate = idlestate;
							count = 0;
						}
						else
						{
							animation.CrossFade("Attack");
							animationstate = attackstate;
							count++;
						}
					}
					else
					{
						animation.CrossFade("Attack");
						animationstate = attackstate;
					}
				}
				else if(hitPoint <= 0)
				{
					// PowerOff sets state to 0, so this runs once, and the parent must have a
					// CBossGame component.
					PowerOff();
				}
			}
		}
	}
	
	public void decreaseHP(){
		// The time is in milliseconds from Ticks, so hits less than 1000 ms apart after a counted
		// hit are ignored.
		if(System.DateTime.Now.Ticks / 10000 > checktimer)
		{
			hitPoint--;
			
			checktimer = (System.DateTime.Now.Ticks / 10000) + 1000;
		}
	}

	public void PowerOn()
	{
		state = 1;
		animation.clip = poweron;
		animation.Play();
	}

	public void PowerOff()
	{
		state = 0;
		animation.clip = poweroff;
		animation.Play();
		transform.parent.GetComponent<CBossGame>().powerOff();
	}
	
	/// <summary>
	/// Stops the clip without notifying CBossGame, unlike PowerOff.
	/// </summary>
	public void reset()
	{
		state = 0;
		animation.clip = poweroff;
		animation.Stop();
	}
}
