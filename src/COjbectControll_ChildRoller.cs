using UnityEngine;

public class COjbectControll_ChildRoller : MonoBehaviour {

	float prev_rotate;
	CCheckBody body;
	Transform thistrans;
	// Use this for initialization
	void Start () {
		thistrans = transform;
		// Only the z component of the rotation quaternion is tracked, not an angle in degrees.
		prev_rotate = transform.localRotation.z;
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
			// The body is moved by the change in rotation since the last frame, signed by the
			// direction of spin.
			if (rigidbody.angularVelocity.z > 0) {
				body.move(Mathf.Abs(prev_rotate-transform.localRotation.z));
			}
			if (rigidbody.angularVelocity.z < 0) {
				body.move((Mathf.Abs(prev_rotate-transform.localRotation.z))*-1.0f);
			}
		}
		prev_rotate = transform.localRotation.z;
	}
}
