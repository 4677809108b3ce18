/*
 * Moves the object along direction by a given step, but drops positive steps while inside a
 * trigger named "max" and negative steps while inside one named "min". Trigger stay and exit keep
 * the two flags current.
 */
using UnityEngine;

public class CCheckBody : MonoBehaviour {
	public Vector3 direction;
	Transform maxtrans;
	Transform mintrans;
	bool ismax;
	bool ismin;
	void Start () {
		maxtrans = transform.root.FindChild ("max");
		mintrans = transform.root.FindChild ("min");
	}
	
	void Update () {
	}
	void OnTriggerStay(Collider coll){
		if (coll.name.Equals ("max")){
			ismax=true;
		}
		if (coll.name.Equals ("min")){
			ismin=true;
		}
	}
	void OnTriggerExit(Collider coll){
		if (coll.name.Equals ("max")){
			ismax=false;
		}
		if (coll.name.Equals ("min")){
			ismin=false;
		}
	}
	public void move(float step){
		float movef = step;
			if (ismax && step>0){
				movef =0;
			}
			if (ismin && step<0){
				movef =0;
			}
			transform.position += direction*movef;

	}
}
