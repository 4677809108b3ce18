/*
 * A boost pickup that destroys itself once it falls to y -1 or lower. Its first collision of any
 * kind plays its sound and removes the trail and guide children. Touching the Player while
 * flystate is 0 starts or extends the player's boost.
 */
using UnityEngine;

public class CBoosting : MonoBehaviour {

	private bool isaudioplay = false;
	// Use this for initialization
	void Start () {
	   	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(transform.position.y <= -1)
		{
			Destroy(gameObject);
		}
	}

	void OnCollisionEnter(Collision coll)
	{
		if(!isaudioplay)
		{
			audio.Play();
			isaudioplay = true;
			if(transform.FindChild("trail")!=null)
			Destroy(transform.FindChild("trail").gameObject);
			if(transform.FindChild("guide")!=null)
			Destroy(transform.FindChild("guide").gameObject);
		}
		if(coll.transform.tag.Equals("Player"))
		{
			if(GameObject.Find("Player").GetComponent<CCharacterController>().flystate == 0)
			{

		     	if(!GameObject.Find("Player").GetComponent<CCharacterController>().isboosting)
				{
					AudioSource[] audios = GameObject.Find("Player").GetComponents<AudioSource>();
					audios[4].Play();
					GameObject.Find("Player").GetComponent<CCharacterController>().isboosting = true;

					// Ticks are 100 ns units, so dividing by 10000 gives milliseconds. The
					// deadline starts 1000 ms ahead, and the line after the block adds another
					// 1000, which makes a fresh pickup worth 2000 ms.
					GameObject.Find("Player").GetComponent<CCharacterController>().boosttimer = (System.DateTime.Now.Ticks/10000)+1000;

					GameObject obj = Instantiate(GameObject.Find("Player").transform.FindChild("Fx_CG_Itemtake").gameObject) as GameObject;
					obj.transform.parent = coll.transform.root;
					obj.transform.localPosition = new Vector3(0.5f,0,0);
					obj.SetActive(true);
				}
				// Extra pickups while already boosting each add 1000 ms.
				GameObject.Find("Player").GetComponent<CCharacterController>().boosttimer+=1000;
			}
			// The pickup is destroyed on any Player contact, even when flystate is not 0 and no
			// boost was given.
			Destroy(gameObject);
		}
	}
}
