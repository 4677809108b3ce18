/*
 * Moves a platform along the x axis, either patrolling on its own or carrying the player once they
 * stand near its centre, and works only after CUVAni reports done. Collisions start rides and
 * reverse the patrol, while the public pause, resume and reset methods share targetdir, prevdir,
 * ismoving, isplayer and onoffswitch with Update.
 */
using UnityEngine;

public class CAutoMovingElevator : MonoBehaviour
{
	public int direction;
	public float speed;
	public float targetspot;
	bool ismoving;
	public bool isAutoMoving;
	bool isplayer;
	bool onoffswitch;
	int prevdir;
	int targetdir;
	public Vector3 resetpos = new Vector3();

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		bool isstop = false;
	
		if(!CUVAni.Instance.isdone)
			isstop = true;
		
		if(!isstop)
		{
			if (GameObject.Find("Player").GetComponent<CCharacterController>().reset == true)
				reset ();
			
			if(isAutoMoving)
			{
				if (targetdir == 0)
				{
					if(!isplayer)
					{
						if(!onoffswitch)
						{
							targetdir = 1;
	
						}
					}
				}
				
				// Each frame moves left by speed times targetdir times 0.015, so targetdir 1 goes
				// toward negative x, -1 toward positive x, and 0 holds still.
				transform.position += Vector3.left * speed * targetdir * 0.015f;
	
			}
	
			if (ismoving == true)
			{
				targetdir = direction;
				
				// The ride goes on while x exceeds targetspot by at least 0.1; with x 5 and
				// targetspot 2 it keeps moving, and it arrives once the gap falls below 0.1.
				if (transform.position.x - targetspot >= 0.1f)
				{
					// An auto-moving platform was already moved above, so only the player is moved
					// here to avoid doubling the step.
					if(!isAutoMoving)
						transform.position += Vector3.left * speed * targetdir * 0.015f;
					
					GameObject.Find("Player").transform.position += Vector3.left * speed * targetdir * 0.015f;
				}
				else
				{
					// On arrival the children are hidden and the player's speed and animation are
					// restored; reset shows the children again.
					for (int i=0; i < transform.childCount; i++)
						transform.GetChild(i).gameObject.SetActive(false);
						
					ismoving = false;
					targetdir = 0;
					GameObject.Find("Player").GetComponent<CCharacterController>().playerspeed = 0.015f;
					GameObject.Find("Player").GetComponent<CCharacterController>().isstop = false;
					GameObject.Find("Player").animation.Play();
					GameObject.Find("UI_Switch").GetComponent<UISwitch>().state = 3;
				}
			}
		}
	}
	
	
	public void pause()
	{
		// prevdir keeps the patrol direction so resume can restore it.
		prevdir = targetdir;
		targetdir = 0;
		if(isplayer)
			ismoving = false;
		onoffswitch = true;
	}
	
	public void resume()
	{
		if(isplayer)
			ismoving = true;
		else
			targetdir = prevdir;
		
		onoffswitch = false;
	}
	
	public void reset()
	{
		ismoving = false;
		transform.position = resetpos;
		
		targetdir = 0;
		
		isplayer = false;
		
		for (int i=0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(true);
	}

	void OnCollisionEnter(Collision coll)
	{
		if (!coll.transform.name.Equals("Player") && isAutoMoving && !isplayer && coll.transform.tag.Equals("BackgoundBox"))
		{
			// A patrolling platform reverses when it hits an object tagged BackgoundBox.
			targetdir *= -1;
		}
	}
	
	void OnCollisionStay(Collision coll)
	{
		if (coll.transform.tag.Equals("Player") && !ismoving && !isplayer)
		{
			// A ride starts only when the player's x is within 0.1 of the platform's, and the
			// player stays frozen until arrival.
			if (Mathf.Abs(coll.transform.position.x - transform.position.x) <= 0.1f)
			{
				ismoving = true;
				isplayer = true;
				
				coll.gameObject.GetComponent<CCharacterController>().playerspeed = 0.0f;
				coll.gameObject.GetComponent<CCharacterController>().isstop = true;
				GameObject.Find("Player").rigidbody.velocity = new Vector3(0,0,0);
				
				coll.gameObject.animation.Stop();
			}
		}

	}
	
	
}
