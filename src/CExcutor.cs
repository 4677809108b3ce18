using UnityEngine;

/// <summary>
/// The executioner holding a captive; its child HitTarget is what a coke bomb hits. Stopping it
/// frees the captive (CDeadorAllive) of the same group, once.
/// </summary>
public class CExcutor : MonoBehaviour {
	bool isstop;

	public void stop(){
		if(!isstop){
			isstop = true;
			CDeadorAllive[] captives = transform.root.GetComponentsInChildren<CDeadorAllive>();
			for(int i=0; i<captives.Length; i++){
				captives[i].alive();
			}
		}
	}
}
