/*
 * Runs a conveyor belt that, while on, scrolls its mesh texture and pushes whatever touches it
 * along the x axis. Start and reset copy the inspector settings into private working state, and
 * switch signals then change only that working copy. Update and the collision callback both skip
 * their work while CUVAni.Instance.isdone is false.
 */
using UnityEngine;

public class CTriggerConveyer : CTriggerConstruct 
{

	private Vector3 dir;
	private bool ison;
	private int repeatc;
	
	private Vector2[] uv;
	
	// Use this for initialization
	void Start () 
	{
		ison = isauto;
		dir = direction;
		repeatc = repeatcount;
		uv = GetComponent<MeshFilter>().mesh.uv;
		timestamp = System.DateTime.Now.Ticks/10000;
	}
	// Update is called once per frame
	void Update ()
	{
		bool cutscene = false;
		if(!CUVAni.Instance.isdone)
		{
			cutscene = true;
		}
		if(!cutscene)
		{
			if(ison)
			{
				
				for(int i = 0 ; i < uv.Length ; i++)
				{
					// Shifts every UV along x in proportion to speed and the sign of dir.x. The
					// edited array is then assigned back to the mesh so the scroll shows.
					uv[i].x = uv[i].x - 0.005f * speed * dir.x;
				}
				
				GetComponent<MeshFilter>().mesh.uv = uv;
			}
		}
	}
	private void reset()
	{
		timestamp = System.DateTime.Now.Ticks/10000;
		transform.parent.FindChild("Switch_UI").gameObject.SetActive(false);
		ison = isauto;
		dir = direction;
		repeatc = repeatcount;
	}
	public override bool isOn ()
	{
		return ison;
	}
	public override void on (string switchcolor)
	{
		
		if(switchcolor.Equals("Blue"))
		{
			ison = true;
		}
		if(switchcolor.Equals("Yellow"))
		{
			// Yellow flips the belt direction whether or not the belt is running, and both on and
			// off flip it.
			dir.x *= -1;
		}
		if(switchcolor.Equals("Red"))
		{
			ison = false;
		}
	}
	public override void off (string switchcolor)
	{
		if(switchcolor.Equals("Blue"))
		{
			ison = false;
		}
		if(switchcolor.Equals("Yellow"))
		{
			dir.x *= -1;
		}
		if(switchcolor.Equals("Red"))
		{
			ison = false;
		}
	}
	void OnCollisionStay(Collision coll)
	{
		bool cutscene = false;
		if(!CUVAni.Instance.isdone)
		{
			cutscene = true;
		}
		if(!cutscene)
		{
			if(ison)
			{
				if(coll.transform.tag.Equals("Player"))
				{
					// The player gets a force opposite to dir.x. Enemies get a set speed instead
					// of a force. Anything else except background boxes gets a force five times
					// the player's.
					GameObject.Find("Player").rigidbody.AddForce(-dir.x*speed*10,0,0);
				}
				else if(coll.transform.tag.Equals("Enemy"))
				{
					coll.transform.GetComponent<CEnemyA2Controller>().speed =0.016f+dir.x*speed*0.006f;
				}
				else if(!coll.transform.tag.Equals("BackgoundBox"))
				{
					coll.rigidbody.AddForce(-dir.x*speed*50,0,0);
				}
			}
			else
			{
				if(coll.transform.tag.Equals("Enemy"))
				{
					// Enemies fall back to the base speed of 0.016 while the belt is off, and
					// again when they leave it.
					coll.transform.GetComponent<CEnemyParents>().speed = 0.016f;
				}
			}
		}
	}
	void OnCollisionExit(Collision coll)
	{
		if(coll.transform.tag.Equals("Enemy"))
		{
			coll.transform.GetComponent<CEnemyParents>().speed = 0.016f;
		}
	}
}
