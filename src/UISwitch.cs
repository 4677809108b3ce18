using UnityEngine;

/// <summary>
/// The UI_Switch panel. A switch the runner enters mirrors its active children onto this panel's
/// buttons (children 0-2), hands itself over in switchobject and sets state 1; a tap on button i
/// then calls switchButton(i+1) of that switch. One-shot switches set state 3, which hides the
/// buttons and lets the switch go (state 0).
/// </summary>
public class UISwitch : MonoBehaviour {
	public int state;
	/// <summary>
	/// The handed-over switch's switchtoggle: the number of its last pressed button, written back
	/// to it on every press.
	/// </summary>
	public int toggle;
	public int toggledir;
	public GameObject switchobject;
	Ray ray;
	RaycastHit hit;

	void Start () {
		if(state == 0){
			hide();
		}
	}

	void Update () {
		if(state == 3){
			hide();
			switchobject = null;
			state = 0;
		}
		// Taps count only while play runs, as for the stage's other switches.
		if(state == 1 && CUVAni.Instance.isdone && Input.GetButtonUp("Fire1")){
			ray = GameObject.Find("Uicam").camera.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit)){
				for(int i=0; i<transform.childCount && i<3; i++){
					if(hit.transform == transform.GetChild(i)){
						press(i + 1);
					}
				}
			}
		}
	}

	void press(int button){
		CSwitchScripts s = switchobject.GetComponent<CSwitchScripts>();
		toggle = button;
		s.switchtoggle = button;
		if(button == 1){
			s.switchButton1();
		}else if(button == 2){
			s.switchButton2();
		}else{
			s.switchButton3();
		}
	}

	void hide(){
		for(int i=0; i<transform.childCount; i++){
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
}
