/*
 * Animates a conveyor belt by shifting its mesh's texture coordinates every frame, pushes touching
 * bodies when ispush is set, and flags the Player's slowdown.
 */
using UnityEngine;

public class CConveyer : MonoBehaviour {
	public int direction;
	public bool ispush;
	public float speed = 1;
	private bool isOnthePlayer;
	int dir;
	Vector2[] uv;

	// Use this for initialization
	void Start () {
		uv = GetComponent<MeshFilter>().mesh.uv;
	}
	
	// Update is called once per frame
	void Update () {
		// Update copies direction into dir every frame, so reset zeroes dir only until the next
		// Update.
		if(dir!=direction){
			dir = direction;
		}
		bool isstop = false;
		if(CUVAni.Instance.isdone==false){
			isstop = true;
		}
		if(Application.loadedLevel==1){
			isstop = false;
		}
		if(isstop==false){
		for(int i=0;i<uv.Length;i++){
			// With speed 1 and dir 1, every u drops by 0.005 per frame.
			uv[i].x -= 0.005f*speed*dir;
		}
		GetComponent<MeshFilter>().mesh.uv = uv;
		}
	}

	public void reset(){
		dir = 0;
	}
	void OnCollisionEnter(Collision coll){
		if(coll.transform.tag.Equals("Player")){
			if(transform.childCount>0){
				// The slowdown is set only with children and negative direction, but exit always
				// clears it.
				if(direction<0){
					coll.gameObject.GetComponent<CCharacterController>().isdownspeed = true;
				}
			}
		}
	}

	void OnCollisionExit(Collision coll){
		if(coll.transform.tag.Equals("Player")){
			coll.gameObject.GetComponent<CCharacterController>().isdownspeed = false;
		}
	}

	void OnCollisionStay(Collision coll){
		if(ispush){
			coll.transform.position += Vector3.left*dir*speed*0.01f;
		}
	}
}
