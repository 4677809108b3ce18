using UnityEngine;

public class CUIPoistion : MonoBehaviour {
	
	public Vector3 position;
	
	// Use this for initialization
	void Start () {
		transform.position = position;
	}
	
	// Update is called once per frame
	void Update () {
		// Any drift over 0.1 units snaps the object back to its fixed position every frame.
		if(Vector3.Distance(transform.position,position)>0.1f){
			transform.position = position;
		}
		
	}
}
