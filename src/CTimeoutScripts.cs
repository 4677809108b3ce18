/*
 * Destroys its object timer seconds after the latest collision with a Player-tagged object,
 * counting only unpaused time.
 */
using UnityEngine;

public class CTimeoutScripts : MonoBehaviour
{
	bool isactive = false;
	long starttime;
	long remaintime;
	public float timer;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool ispause = false;
		if(!CUVAni.Instance.isdone)
		{
			ispause = true;
		}
		else if(isactive && remaintime <= 0)
		{
			Destroy(this.gameObject);
		}
		if(!ispause)
		{
			if(isactive)
			{
				remaintime -= System.DateTime.Now.Ticks/10000 - starttime;
			}
		}
		starttime = System.DateTime.Now.Ticks/10000;
	}

	void OnCollisionEnter(Collision coll)
	{
		if(coll.transform.tag.Equals("Player"))
		{
	    	isactive = true;
	    	this.remaintime = (long)(timer*1000);
			starttime = System.DateTime.Now.Ticks/10000;
		}
	}
}
