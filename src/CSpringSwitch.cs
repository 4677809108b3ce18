/*
 * Pressure switch that sinks under weight and springs back up. Each physics step FixedUpdate
 * clears pressmass and OnTriggerStay adds the mass of touching non-trigger rigidbody roots not
 * tagged Player, Enemy or Roboroid. Once the total reaches min_mass the switch falls under gravity
 * until it meets activity_trigger, which turns the root's Body children on or off for switchcolor
 * and makes it kinematic. When the weight drops below min_mass it rises 0.05 per frame until it
 * enters max_y.
 */
using UnityEngine;

public class CSpringSwitch : MonoBehaviour {
	public float min_mass = 0;
	private bool isend;
	public bool isswitchon=true;
	public string switchcolor="Blue";	
	private float pressmass=0;
	private float dir=0;
	// Use this for initialization
	void Start () {
		if (transform.root.FindChild ("switchposition") != null) {
			int randomtmp = Random.Range (0, transform.root.FindChild ("switchposition").childCount);
			transform.parent.position = transform.root.FindChild ("switchposition").GetChild (randomtmp).position;		
		}
	}
	
	// Update is called once per frame
	void Update () {
		// With the default min_mass of 0 this holds even with nothing on the switch, so it sinks
		// at once.
		if (!isend && pressmass >= min_mass) {
			dir=0;			
			rigidbody.isKinematic =false;
			rigidbody.useGravity =true;
		}
		if (isend && pressmass < min_mass) {
			isend =false;
			rigidbody.isKinematic =true;
			rigidbody.useGravity =false;
			dir=1;
		}
		if (dir>0) {
			transform.position+=Vector3.up*0.05f;		
		}
	}
	void FixedUpdate(){
		pressmass=0;
	}

	void OnTriggerStay(Collider coll){
		if (coll.transform.root.rigidbody && !coll.isTrigger && !coll.transform.root.tag.Equals ("Player") && !coll.transform.root.tag.Equals ("Enemy") && !coll.transform.root.tag.Equals ("Roboroid")) { 
		pressmass+=coll.transform.root.rigidbody.mass;
		}
		if (coll.name.Equals ("activity_trigger")) {
						coll.enabled = false;
						isend = true;
			for(int i=0;i<transform.root.childCount;i++)
			{
				if(transform.root.GetChild(i).name.Equals("Body"))
				{
					if(isswitchon)
						transform.root.GetChild(i).GetComponent<CTriggerConstruct>().on(switchcolor);	
					else
						transform.root.GetChild(i).GetComponent<CTriggerConstruct>().off(switchcolor);
				}
				
			}
						rigidbody.isKinematic = true;
				}
		
	}
	void OnTriggerEnter(Collider coll){
		if (coll.rigidbody && !coll.rigidbody.isKinematic && !coll.tag.Equals ("Player") && !coll.tag.Equals ("Enemy")) {
			coll.rigidbody.velocity = new Vector3(coll.rigidbody.velocity.x,0,coll.rigidbody.velocity.z);
		}
		if(coll.name.Equals("max_y")){
				dir=0;
			}


	}
}
