using UnityEngine;

public class CDirMoveControllers : MonoBehaviour {

	// Use this for initialization
	public Vector3 dir;

	private long lastframetime;
	void Start () {
		lastframetime = (System.DateTime.Now).Ticks / 10000;
	}
	
	// Update is called once per frame
	void Update () {
		bool ispause = false;
		
		if(!CUVAni.Instance.isdone){
			ispause =true;
		}
		
		if(!ispause){
			// The move is scaled by elapsed milliseconds; dir is negated, so objects travel
			// opposite to dir.
			transform.position += dir * -0.003f * ((System.DateTime.Now).Ticks / 10000 - lastframetime);
		}
		lastframetime = (System.DateTime.Now).Ticks / 10000;
	}
}
