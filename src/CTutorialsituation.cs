/*
 * Lets a character grab a heavy physics object during its Attack animation, carry it at the left
 * hand and throw it. OnTriggerStay grabs the object in an early window of the clip. Update holds
 * it at the hand until three quarters of the way through, then throws it and switches the robot
 * off with Blue. Update does nothing while CUVAni.Instance.isdone is false.
 */
using UnityEngine;

public class CTutorialsituation : MonoBehaviour {

	bool ispicked;
	//physicsobj가 잡히기 시작하는 지점
	Transform picktrans;
	GameObject electronic;
	//잡히는 물체
	GameObject pickobject;
	AnimationState animationstate;
	// Use this for initialization
	void Start () {
		// The lookup walks the Bip01 bone hierarchy down to the left hand, so every bone name on
		// the path must match.
		picktrans = transform.FindChild("Bip01").FindChild("Bip01 Pelvis").FindChild("Bip01 Spine").FindChild("Bip01 Neck")
			.FindChild("Bip01 L Clavicle").FindChild("Bip01 L UpperArm").FindChild("Bip01 L Forearm").FindChild("Bip01 L Hand").FindChild("pickpos");
		
		electronic = transform.FindChild("Bip01").FindChild("Bip01 Pelvis").FindChild("Bip01 Spine").FindChild("Bip01 Neck")
			.FindChild("Bip01 L Clavicle").FindChild("Bip01 L UpperArm").FindChild("Bip01 L Forearm").FindChild("Bip01 L Hand").FindChild("Fx_CG_Claws_Spark").gameObject;
		animationstate = animation["Attack"];
		
	}
	
	// Update is called once per frame
	void Update () {

		bool ispause = false;
		if(!CUVAni.Instance.isdone)
		{
			ispause = true;
		}
		
		if(!ispause)
		{

			if(ispicked){
				
				
				// At a normalizedTime of 0.75 or less the object is held at the hand with physics
				// off; after that it is released.
				if(animationstate.normalizedTime <= 0.75f){
				
					pickobject.rigidbody.isKinematic = true;
					pickobject.transform.position = picktrans.position;
				}
				else{
					ispicked = false;
					pickobject.rigidbody.isKinematic = false;
					pickobject.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
					// Rotation is frozen and a force of 1000 up and 1000 toward negative z is
					// added, which throws the object.
					pickobject.rigidbody.AddForce(0,1000,-1000);
					GetComponent<CRobot>().off("Blue");
				}
			}
		}
	}

	void OnTriggerStay(Collider coll){
		// A grab only happens between 0.2 and 0.3 of the Attack clip and only for a rigidbody
		// heavier than 5; unlike Update, this check also runs while paused.
		if(animationstate.enabled && animationstate.normalizedTime >= 0.2f && animationstate.normalizedTime <= 0.3f)
		{
			if(coll.rigidbody && coll.rigidbody.mass > 5){
				ispicked = true;
				pickobject = coll.gameObject;
			}
		}
	}

}
