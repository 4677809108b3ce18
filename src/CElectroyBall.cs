/*
 * Implements a ball that activates on its first collision, floats up to two units above the height
 * where it was hit, and explodes after a two-stage countdown. When it activates, it also pushes
 * the body it struck, unless that body is tagged Player, Enemy or BackgoundBox. Update measures
 * elapsed milliseconds against starttime. starttime is reset every frame even while CUVAni is not
 * done, so time spent paused is never taken off timer.
 */
using UnityEngine;

public class CElectroyBall : MonoBehaviour {

	bool isactive;
	long timer;
	long starttime;
	float y;
	// Use this for initialization
	void Start () {
		starttime = System.DateTime.Now.Ticks/10000;
	}
	
	// Update is called once per frame
	void Update () {
		bool ispause = false;
		if(!CUVAni.Instance.isdone){
			ispause=true;
		}
		if(!ispause){
			if(isactive){
				// The ball is pushed up while below the stored height plus two. At or above it,
				// vertical and depth velocity are zeroed and only x motion is kept.
				if(transform.position.y < y+2){
					rigidbody.AddForce(0,10,0);
				}else{
					rigidbody.velocity = new Vector3(rigidbody.velocity.x,0,0);
				}
				if(timer>0){
					timer -= (System.DateTime.Now.Ticks/10000-starttime);
				}else{
					// The first expiry, 2000 ms after the hit, shows Emp and adds 5000 ms. The
					// second expiry hides Emp and ends activity.
					if(!transform.FindChild("Emp").gameObject.activeInHierarchy){
						transform.FindChild("Emp").gameObject.SetActive(true);
						transform.FindChild("Actived").gameObject.SetActive(false);
						timer=5000;
					}else{
						transform.FindChild("Emp").gameObject.SetActive(false);
						isactive = false;
						tag="FallOff";
						transform.FindChild("explosion").gameObject.SetActive(true);
						transform.FindChild("Actived").gameObject.SetActive(false);
					}
				}
			}
		}
		starttime = System.DateTime.Now.Ticks/10000;
	}
	void OnCollisionEnter(Collision coll){
		if(!isactive){
				if(coll.rigidbody){
				if(!coll.transform.tag.Equals("Player")){
					if(!coll.transform.tag.Equals("Enemy")){
						if(!coll.transform.tag.Equals("BackgoundBox")){
							coll.rigidbody.AddForce(0,2000,2000);
						}
					}
				}

			}
			isactive=true;
			timer=2000;
			transform.FindChild("Normal").gameObject.SetActive(false);
			transform.FindChild("Actived").gameObject.SetActive(true);
			tag="FallOff";
			y=transform.position.y;
		}else{
			// Once the ball is active, touching the Player retags it and disables this script,
			// which stops Update.
			if(coll.transform.tag.Equals("Player")){
				tag="Untagged";
				enabled=false;
			}
		}
	}
}
