using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the boss's parent: powers the boss (child Boss_Robot) on, holds the wires that the ice
/// plates (CPushTrigger) raise, and puts them back when the runner restarts.
/// </summary>
public class CBossGame : MonoBehaviour {
	public List<GameObject> wire = new List<GameObject>();
	List<Vector3> wirepos = new List<Vector3>();
	CBossCharacter boss;
	bool ison;
	bool isoff;

	void Start () {
		boss = transform.FindChild("Boss_Robot").GetComponent<CBossCharacter>();
		for(int i=0; i<wire.Count; i++){
			wirepos.Add(wire[i].transform.position);
		}
	}

	void Update () {
		if(GameObject.Find("Player").GetComponent<CCharacterController>().reset){
			for(int i=0; i<wire.Count; i++){
				wire[i].transform.position = wirepos[i];
			}
			if(ison && !isoff){
				boss.reset();
				ison = false;
			}
		}else if(!ison && !isoff && CUVAni.Instance.isdone){
			boss.PowerOn();
			ison = true;
		}
	}

	/// <summary>
	/// Told by the boss once its hit points are gone; it is not powered on again.
	/// </summary>
	public void powerOff(){
		isoff = true;
	}
}
