/*
 * Lifts the Player once it is horizontally aligned with the crane, then slides the crane left
 * toward targetspot.
 */
using UnityEngine;

public class CCrane : MonoBehaviour {
	public float targetspot;
	public int direction;
	public float speed = 1;
	private int state;//0.移動到定點 1.上升 2.位移到定點

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(state==0){
			if(Mathf.Abs(GameObject.Find("Player").transform.position.x-transform.position.x)<=0.1f){
				GameObject.Find("Player").GetComponent<CCharacterController>().isstop = false;
				GameObject.Find("Player").GetComponent<CCharacterController>().playerspeed = 0;
				state = 1;
			}
		}else if(state==1){
			// The Player rises 0.03 per frame while more than 3 units from the crane vertically.
			if(Mathf.Abs(GameObject.Find("Player").transform.position.y-transform.position.y)>3){
				GameObject.Find("Player").transform.position += Vector3.up*0.03f;
			}else{
				state = 2;
				direction = 1;
			}
		}

		if(direction!=0){
			// The crane stops within 0.1 of targetspot; state 2 has no branch of its own.
			transform.position += Vector3.left*0.015f*direction*speed;
			if(Mathf.Abs(transform.position.x-targetspot)<=0.1f){
				direction = 0;
			}
		}
	}
}
