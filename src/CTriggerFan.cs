/*
 * Blows the player and loose physics bodies along one axis while switched on, limited by a
 * blocking line held in x and y. OnTriggerStay moves that line to solid colliders it finds beyond
 * it in the stream, records whether the player is inside, and collects loose bodies. LateUpdate
 * then compares the player and each collected body with the line and applies force to those on the
 * pushed side. Switch signals start or stop the fan, its rotating item and its "Actived"
 * indicator.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class CTriggerFan : CTriggerConstruct 
{
	/// <summary>
	/// Roots of non-kinematic bodies currently inside the trigger, each kept once. LateUpdate
	/// pushes every entry.
	/// </summary>
	List<GameObject> objects = new List<GameObject>();
	private bool isactive;
	/// <summary>
	/// Set while the player's collider stays in the trigger, and cleared when it leaves.
	/// </summary>
	private bool isonplayer;
	
	/// <summary>
	/// Coordinates of the blocking line. Which side of it a body is on decides whether that body is
	/// pushed.
	/// </summary>
	private float x;
	private float y;
	// Use this for initialization
	void Start () 
	{
		// The blocking line starts at the fan's position.
		x = transform.position.x;
		y = transform.position.y;
	}
	// Update is called once per frame
	void Update () 
	{
		
	}
	/// <summary>
	/// Does nothing while CUVAni is unfinished or the fan is off. Only four directions act:
	/// positive or negative x, or positive or negative y, each recognised by the other two
	/// components summing to zero.
	/// </summary>
	void LateUpdate()
	{
		bool cutscene = false;
		if(!CUVAni.Instance.isdone)
		{
			cutscene = true;
		}
		if(!cutscene)
		{
			if(isactive)
			{
				if(isonplayer)
				{
					// For +x the player is pushed while left of x, for -x while right of it, for
					// +y while above y, and for -y while below it. Vertical pushes use speed times
					// 20 instead of 50.
					if(direction.x > 0 && direction.y+direction.z==0)
					{
						if(GameObject.Find("Player").transform.position.x < x)
						{
							GameObject.Find("Player").rigidbody.AddForce(direction*speed*50);
						}
					}
					else if(direction.x < 0 && direction.y+direction.z==0)
					{
						if(GameObject.Find("Player").transform.position.x > x)
						{
							GameObject.Find("Player").rigidbody.AddForce(direction*speed*50);
						}
					}
					else if(direction.y > 0 && direction.x+direction.z==0)
					{
						if(GameObject.Find("Player").transform.position.y > y)
						{
							GameObject.Find("Player").rigidbody.AddForce(direction*speed*20);
						}
					}
					else if(direction.y < 0 && direction.x+direction.z==0)
					{
						if(GameObject.Find("Player").transform.position.y < y)
						{
							GameObject.Find("Player").rigidbody.AddForce(direction*speed*20);
						}
					}
				}
				for(int i = 0 ; i < objects.Count ; i++)
				{
					if(direction.x > 0 && direction.y+direction.z==0)
					{
						if(objects[i].transform.position.x < x)
						{
							objects[i].rigidbody.AddForce(direction*speed*50);
							// In a horizontal stream, loose bodies also get a fixed upward force
							// of 50 every frame; the player does not.
							objects[i].rigidbody.AddForce(0,50,0);
						}
					}
					else if(direction.x < 0 && direction.y+direction.z==0)
					{
						if(objects[i].transform.position.x > x)
						{
							objects[i].rigidbody.AddForce(direction*speed*50);
							objects[i].rigidbody.AddForce(0,50,0);
						}
					}
					else if(direction.y > 0 && direction.x+direction.z==0)
					{
						if(objects[i].transform.position.y > y)
						{
							objects[i].rigidbody.AddForce(direction*speed*50);
						}
					}
					else if(direction.y < 0 && direction.x+direction.z==0)
					{
						if(objects[i].transform.position.y < y)
						{
							objects[i].rigidbody.AddForce(direction*speed*50);
						}
					}
				}
			}
			
		}
	}
	void OnTriggerStay(Collider coll)
	{
		if(isactive)
		{
			// A kinematic root counts as a blocker only within 3 units in x of the fan for
			// horizontal streams, or within 2 units for vertical ones. Colliders whose root has no
			// rigidbody count at any distance, and trigger colliders are not used as blockers.
			if(coll.transform.root.rigidbody)
			{
				if(coll.transform.root.rigidbody.isKinematic&&!coll.isTrigger)
				{
					
					if(direction.x > 0 && direction.y+direction.z==0)
					{
						if(coll.transform.root.position.x > x)
						{
							// The test uses the root's position, but the line takes the collider's
							// own position. For example, a wall at x 2 in a +x stream with the
							// line at 0 moves the line to 2.
							if(Mathf.Abs(coll.transform.root.position.x-transform.position.x)<3)
							{
								x = coll.transform.position.x;
							}
						}
					}
					else if(direction.x < 0 && direction.y+direction.z==0)
					{
						if(coll.transform.root.position.x < x)
						{
							if(Mathf.Abs(coll.transform.root.position.x-transform.position.x)<3)
							{
								x = coll.transform.position.x;
							}
						}
					}
					else if(direction.y > 0 && direction.x+direction.z==0)
					{
						if(Mathf.Abs(coll.transform.root.position.x-transform.position.x)<2)
						{
							if(coll.transform.root.position.y > y)
							{
								y = coll.transform.position.y;
							}
						}
					}
					else if(direction.y < 0 && direction.x+direction.z==0)
					{
						if(Mathf.Abs(coll.transform.root.position.x-transform.position.x)<2)
						{
							if(coll.transform.root.position.y < y)
							{
								y = coll.transform.position.y;
							}
						}
					}
				}
			}
			else
			{
				if(!coll.isTrigger)
				{
					if(direction.x > 0 && direction.y+direction.z==0)
					{
						if(coll.transform.root.position.x > x)
						{
							x = coll.transform.position.x;
						}
					}
					else if(direction.x < 0 && direction.y+direction.z==0)
					{
						if(coll.transform.root.position.x < x)
						{
							x = coll.transform.position.x;
						}
					}
					else if(direction.y > 0 && direction.x+direction.z==0)
					{
						if(coll.transform.root.position.y > y)
						{
							y = coll.transform.position.y;
						}
					}
					else if(direction.y < 0 && direction.x+direction.z==0)
					{
						if(coll.transform.root.position.y < y)
						{
							y = coll.transform.position.y;
						}
					}
				}
				
			}
			
			if(coll.tag.Equals("Player"))
			{
				isonplayer = true;
			}
			else
			{
				// Only non-trigger colliders with a non-kinematic root body are collected. The
				// scan adds each root once, even when several of its colliders are inside.
				if((coll.transform.root.rigidbody)&&!coll.transform.root.rigidbody.isKinematic&&!coll.isTrigger)
				{
					bool haven = false;
					for(int i = 0 ; i < objects.Count ; i++)
					{
						if(coll.transform.root.gameObject == objects[i])
						{
							haven = true;
						}
					}
					if(!haven)
					{
						objects.Add(coll.transform.root.gameObject);
					}
				}
			}
		}
		
	}
	void OnTriggerExit(Collider coll)
	{
		if(coll.tag.Equals("Player"))
		{
			isonplayer = false;
		}
		else
		{
			// Drops the root of the leaving collider from the pushed list.
			for(int i = 0 ; i < objects.Count ; i++)
			{
				if(coll.transform.root.gameObject == objects[i])
				{
					objects.Remove(objects[i]);
				}
			}
		}
	}
	public override bool isOn ()
	{
		return isactive;
	}
	public override void on (string switchcolor)
	{
		if(switchcolor.Equals("Blue"))
		{
			// Blue starts the Item child's NcRotation, shows the root's "Actived" object and turns
			// the stream on.
			transform.FindChild("Item").GetComponent<NcRotation>().enabled = true;
			transform.root.FindChild("Actived").gameObject.SetActive(true);
			isactive = true;
		}
	}
	public override void off (string switchcolor)
	{
		if(switchcolor.Equals("Blue"))
		{
			transform.FindChild("Item").GetComponent<NcRotation>().enabled = false;
			isactive = false;
			transform.root.FindChild("Actived").gameObject.SetActive(false);
			// Clearing the list means bodies already inside are collected again only by
			// OnTriggerStay once the fan is back on.
			objects.Clear();
		}
	}
}
