using UnityEngine;

public class CDisplayguide : MonoBehaviour {

	protected Ray [] ray = new Ray[2];
	protected RaycastHit[] hit = new RaycastHit[2];
	
	public Vector3 pivot;
	GameObject guide;
	bool ispick;
	Vector2[] probepoints = new Vector2[2];
	// Use this for initialization
	void Start () {
		guide = transform.FindChild ("guide").gameObject;
		ray [0].direction = Vector3.down;
		ray [1].direction = Vector3.down;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameObject.Find("Player").GetComponent<CCharacterController>().reset){
			Destroy(this.gameObject);
		}

		// The guide is placed once per pick() call, after which ispick is cleared.
		if(ispick && transform.FindChild("guide") != null){
			float targetyposition = 0f;
			transform.FindChild("guide").rotation = new Quaternion();
			ray[0].origin = new Vector3(
				transform.FindChild("fp").position.x,
				transform.position.y,
				6
				);
			ray[1].origin = new Vector3(
				transform.FindChild("rp").position.x,
				transform.position.y,
				6
				);
			
			
			ray [0].direction = Vector3.down;
			ray [1].direction = Vector3.down;
			Vector2 vec = new Vector2();
			// If a ray misses, its point from the last frame that hit is kept, but its hit is emptied.
			if ( Physics.Raycast( ray[0] , out hit[0] )) {
				probepoints[0] = new Vector2(hit [0].point.x, hit [0].point.y);
			}
			if(Physics.Raycast( ray[1] , out hit[1] )){
				probepoints[1] = new Vector2(hit[1].point.x, hit[1].point.y);
			}
			vec = probepoints[0] - probepoints[1];
			// The ground slope between the front and rear probes is in radians; 57.3 turns it into
			// degrees.
			float angle = Mathf.Atan2(vec.y, vec.x);
			// The guide rests on the higher of the two hits, the shorter ray.
			if(hit [0].distance > hit [1].distance){
				targetyposition = hit [1].point.y;
			}else{
				targetyposition = hit [0].point.y;
			}
			
			// Over a falloff, or where a probe hits nothing, the guide stays flat and uses the other
			// probe's height.
			if(hit[0].transform == null || hit[0].transform.name.Equals("falloff") || hit[1].transform == null || hit[1].transform.name.Equals("falloff")){
				angle = 0;
				targetyposition = 100;
				if(hit[0].transform == null || hit[0].transform.name.Equals("falloff")){
					targetyposition = hit[1].point.y;
				}
				if(hit[1].transform == null || hit[1].transform.name.Equals("falloff")){
					targetyposition = hit[0].point.y;
				}	
			}
			transform.FindChild("guide").Rotate(
				pivot.x * -(angle)*57.3f,
				pivot.y * -(angle)*57.3f,
				pivot.z * -(angle)*57.3f
				);
			
			transform.FindChild("guide").position = new Vector3(transform.position.x, targetyposition, 6);
			ispick = false;
		}
	}

	public void pick(){
		if(transform.FindChild("guide") != null){
			ispick = true;
		}
	}
}
