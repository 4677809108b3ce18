/*
 * Shows one frame of an emoticon strip and hides it 8000 ms after init, optionally following a
 * target object. While CUVAni is not done, the countdown is frozen.
 */
using UnityEngine;

public class CEmotion : MonoBehaviour {
	int currentcount;
	public int maxcount = 6;
	double timer;
	double remain;
	Vector2 uv;
	GameObject target;
	// Use this for initialization
	void Start () {
		uv = GetComponent<MeshRenderer>().material.mainTextureOffset;
		timer = System.DateTime.Now.Ticks/10000;
	}
	
	// Update is called once per frame
	void Update () {
		bool ispause = false;
		if(!CUVAni.Instance.isdone){
			ispause=true;
			// timer is rebuilt so that the time left stays at remain. For example, if 3000 ms were
			// left, timer becomes now minus 5000 each frame, and 3000 ms remain after resuming.
			timer = remain-8000+System.DateTime.Now.Ticks/10000;
		}else{
			remain = (timer+8000-System.DateTime.Now.Ticks/10000);
		}
		if(!ispause){
			if(target==null){
				if(this.gameObject.activeInHierarchy){
					if(System.DateTime.Now.Ticks/10000 > timer+8000){
						this.gameObject.SetActive(false);
					}
				}
			}else{
				if(this.gameObject.activeInHierarchy){
					if(System.DateTime.Now.Ticks/10000 > timer+8000){
						this.gameObject.SetActive(false);
					}
				}
				// The object sits one unit toward -x and +z from the target's root, at the
				// target's own height.
				transform.position = new Vector3(target.transform.root.position.x-1,target.transform.position.y,target.transform.root.position.z+1);
			}
		}
	}
	public void init(int emoticon){
		// Picks a frame from a horizontal strip of maxcount frames; e.g. emoticon 8, maxcount 6 gives
		// frame 2, offset 2/6.
		currentcount=emoticon%maxcount;
		uv.x = currentcount * (1.0f/maxcount);
		GetComponent<MeshRenderer>().material.mainTextureOffset = uv;
		timer = System.DateTime.Now.Ticks/10000;
	}
	/// <summary>
	/// Same as the other init, but it also sets the target that Update follows.
	/// </summary>
	public void init(int emoticon,GameObject follow){
		currentcount=emoticon%maxcount;
		uv.x = currentcount * (1.0f/maxcount);
		GetComponent<MeshRenderer>().material.mainTextureOffset = uv;
		timer = System.DateTime.Now.Ticks/10000;
		target = follow;
	}
}
