/*
 * Each frame, casts a ray straight down from 1.5 below this object. If the ray hits an object
 * named "falloff", this object is moved to 0.5 above the player's height, at depth 6.
 */
using UnityEngine;

public class CRecall_Robo : MonoBehaviour {
	private Ray ray;
	private RaycastHit hit;
	// Use this for initialization
	void Start () {
		ray.direction = Vector3.down;
	}
	
	// Update is called once per frame
	void Update () {
		ray.origin = transform.position+Vector3.down*1.5f;
		if(Physics.Raycast(ray,out hit)){
			if(hit.transform.name.Equals( "falloff")){
				transform.position = new Vector3(transform.position.x,
				                                 GameObject.Find("Player").transform.position.y+0.5f,
				                                 6.0f);
			}
		}
	}
}
