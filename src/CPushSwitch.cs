/*
 * Each frame, raises the switch toward a rest height, and lifts the sibling "gate" while any body
 * not tagged "BackgoundBox" presses the switch. When that body leaves, the gate snaps back to its
 * start position. Nothing moves until CUVAni.Instance.isdone is true, and the player's reset flag
 * restores both positions.
 */
using UnityEngine;

public class CPushSwitch : MonoBehaviour {
	public float backposy;
	private bool ispushdone;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		bool checkoff = false;
		if(!CUVAni.Instance.isdone){
			checkoff = true;	
		}	
		if(!checkoff){
			if(GameObject.Find("Player").GetComponent<CCharacterController>().reset){
				reset();	
			}
			if(!ispushdone){
				// The switch climbs 0.01 per frame until it reaches backposy, then is pinned at
				// its fixed local rest position.
				if(transform.position.y < backposy){
					transform.position += Vector3.up*0.01f;
				}else{
					transform.localPosition = new Vector3(4.766674f, -2.5f, -6.395104f);
				}
			}else{
				// While pressed, the gate rises 0.02 per frame with no upper limit.
				transform.parent.FindChild("gate").transform.position += Vector3.up*0.02f;
			}
		}
	
	}
	public void reset(){
		ispushdone = false;
		transform.parent.FindChild("gate").transform.localPosition = new Vector3(0.4046097f, -1.753534f, 3.271293f);
		transform.localPosition = new Vector3(4.766674f, -2.5f, -6.395104f);
	}
	void OnCollisionEnter(Collision coll)
	{
		
			if(!coll.transform.tag.Equals("BackgoundBox")){
				ispushdone = true;
			}
	
	}
	void OnCollisionStay(Collision coll)
	{
		if(!coll.transform.tag.Equals("BackgoundBox")){
			ispushdone = true;
		}
	}
	void OnCollisionExit(Collision coll)
	{
		if(!coll.transform.tag.Equals("BackgoundBox")){
			transform.parent.FindChild("gate").transform.localPosition = new Vector3(0.4046097f, -1.753534f, 3.271293f);
			ispushdone = false;
		}
	}
}
