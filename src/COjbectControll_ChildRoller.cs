using UnityEngine;

public class COjbectControll_ChildRoller : MonoBehaviour {

	float prev_rotate;
	CCheckBody body;
	Transform thistrans;
	// Use this for initialization
	void Start () {
		thistrans = transform;
		// The roll angle about z, in degrees.
		prev_rotate = transform.localEulerAngles.z;
		body = transform.root.FindChild("body").GetComponent<CCheckBody>();
	}
	
	// Update is called once per frame
	void Update () {
		bool not_movetocontinue = false;
		if(!CUVAni.Instance.isdone)
		{
			not_movetocontinue = true;
		}
		if(!not_movetocontinue) 
		{
			// The body is moved by the turn since the last frame as a rim of radius 0.5 rolls it
			// (half the turn in radians), signed by the direction of spin.
			if (rigidbody.angularVelocity.z > 0) {
				body.move(Mathf.Abs(Mathf.DeltaAngle(prev_rotate,transform.localEulerAngles.z))*Mathf.Deg2Rad*0.5f);
			}
			if (rigidbody.angularVelocity.z < 0) {
				body.move((Mathf.Abs(Mathf.DeltaAngle(prev_rotate,transform.localEulerAngles.z))*Mathf.Deg2Rad*0.5f)*-1.0f);
			}
		}
		prev_rotate = transform.localEulerAngles.z;
	}
}
