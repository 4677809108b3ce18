/*
 * Sinks the plate once an "Ice" body is centred on it, keeping the ice lined up and freezing its
 * physics when the plate reaches the bottom. At the bottom it raises every wire in the parent
 * CBossGame.wire list by 0.3, once. The player's reset flag returns the plate to resetpostion.
 */
using UnityEngine;

public class CPushTrigger : MonoBehaviour {
	public Vector3 resetpostion;
	private bool isdown;
	private bool ispush;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		bool checkoff = false;
		if(GameObject.Find("Player").GetComponent<CCharacterController>().reset){
			reset();	
		}
		if(!CUVAni.Instance.isdone){
			checkoff = true;	
		}	
		if(!checkoff){
			if(isdown){
				// The plate sinks 0.01 per frame until local y reaches -7.1. The ispush flag keeps
				// the wire lift to a single time, and reset does not clear it.
				if(transform.localPosition.y > -7.1f){
					transform.position += Vector3.down*0.01f;
				}else if(!ispush){
					for(int i=0 ; i < transform.parent.GetComponent<CBossGame>().wire.Count ; i++){
						
						transform.parent.GetComponent<CBossGame>().wire[i].transform.position += Vector3.up*0.3f;
					}
					ispush = true;
				}
			}
		}
	
	}
	public void reset(){
		transform.localPosition = resetpostion;
		isdown = false;
	}
	void OnCollisionStay(Collision coll)
	{
		if (coll.transform.tag.Equals ("Ice")) {
			// The ice counts as centred within 0.1 on x. It then jumps to the plate's x at a fixed
			// height and at depth 6.
			if(Mathf.Abs(coll.transform.position.x - transform.position.x) < 0.1f && !isdown){
				coll.transform.position = new Vector3(transform.position.x, 96.7f, 6.0f);
				isdown = true;
			}
			if(isdown && !coll.rigidbody.isKinematic){
				coll.transform.position = new Vector3(transform.position.x, coll.transform.position.y, 6.0f);
				if(transform.localPosition.y <= -7.1f){
					coll.rigidbody.isKinematic = true;
					coll.rigidbody.useGravity = false;
				}
			}
				
		}
	}
	void OnTriggerStay(Collider coll)
	{
		Debug.Log (coll.tag);
		
	}
}
