/*
 * Places a marker on a 14-unit bar, mapping a target's x between startpos and endpos to local x
 * from -7 to 7, and parks it just past either end when the target is outside that range.
 */
using UnityEngine;

public class CDisplayNavy : MonoBehaviour {

	private const float barwidth = 14f;
	public string target;
	GameObject targetlink;
	bool isactive;

	float startpos;
	float endpos;
	// Use this for initialization
	void Start () {
		if (target.Equals ("Omega")) {
			targetlink = GameObject.Find ("Player");
		}
	}

	// Update is called once per frame
	void Update () {
		bool isstop = false;
		if(Mathf.Abs(startpos - CUVAni.Instance.startposx) > 1){
			startpos = CUVAni.Instance.startposx;
		}
		//targetlink가 파괴된 경우.
		if (targetlink == null) {
			if (target.Equals ("Omega")) {
				targetlink = GameObject.Find ("Player");
			}
			// A marker linked through targetLink removes itself once its target is destroyed.
			if (isactive) {
				Destroy (gameObject);
			}
			isstop = true;
		}
		if(!CUVAni.Instance.isdone){
			isstop = true;
		}

		if (!isstop) {
			// With startpos 0, endpos -100 and target x -50, range is 50 / 100 × 14 = 7, so the
			// marker sits at local x 0.
			float range = (startpos - targetlink.transform.position.x)/(startpos - endpos)*barwidth;
			if (-7 + range > 7) {
				transform.localPosition = new Vector3 (7.1f, 4.81f, 10);
			}
			else if (-7 + range < -7) {
				transform.localPosition = new Vector3 (-7.1f, 4.81f, 10);
			} 
			else{
				transform.localPosition = new Vector3 (-7 + range, 4.81f, 7.888f);
			}
		} 
	}
	public void setdistance(float startx,float endx){
		startpos = startx;
		endpos = endx;
	}

	public void targetLink(GameObject g){
		isactive = true;
		targetlink = g;
	}
	public void setActive(){

		transform.FindChild ("active").gameObject.SetActive (true);
		transform.FindChild ("deactive").gameObject.SetActive (false);

	}
}
