using UnityEngine;

/// <summary>
/// The wire of a wire crane (Bone_Wire under the CTiggerCrane). While isactive it swings 30
/// degrees either way, 2000 ms a run; each finished run spends one of the crane's repeats.
/// </summary>
public class CVibeWire : MonoBehaviour {
	public bool isactive;
	long lastframetime;
	long runtime;
	float angle;

	void Start () {
		lastframetime = System.DateTime.Now.Ticks/10000;
	}

	void Update () {
		long now = System.DateTime.Now.Ticks/10000;
		if(GameObject.Find("Player").GetComponent<CCharacterController>().reset){
			isactive = false;
			runtime = 0;
			swing(0);
		}else if(CUVAni.Instance.isdone && (isactive || runtime > 0)){
			// A run once begun ends at rest, even when the wire is switched off meanwhile.
			runtime += now - lastframetime;
			if(runtime >= 2000){
				runtime = 0;
				transform.parent.GetComponent<CTiggerCrane>().decrasecount();
			}
			swing(30f * (float)System.Math.Sin(runtime * System.Math.PI / 1000));
		}
		lastframetime = now;
	}

	void swing(float target){
		transform.Rotate(0, 0, target - angle);
		angle = target;
	}
}
