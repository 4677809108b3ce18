/*
 * Moves an object along world x one unit per frame. Active shows the sibling emlight and steps +x
 * while local x is above 0; DeActive hides it and steps -x while local x is below 18. Before
 * either call dir is zero.
 */
using UnityEngine;

public class CLockControll : MonoBehaviour {
	private bool isactive;
	private Vector3 dir;
	// Use this for initialization
	void Start () {
		dir = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		if (isactive) {
			//close
			if(transform.localPosition.x > 0){
				transform.position += dir;
			}

		} else {
			//open
			if(transform.localPosition.x < 18){
				transform.position += dir;
			}
		}
	}
	public void Active(){
		transform.parent.FindChild ("emlight").gameObject.SetActive (true);
		isactive = true;
		dir.x = 1;
	}
	public void DeActive(){
		transform.parent.FindChild ("emlight").gameObject.SetActive (false);
		isactive = false;
		dir.x = -1;
	}
	public bool isActive(){return isactive;}

}
