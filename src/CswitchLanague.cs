using UnityEngine;

/// <summary>
/// Shows only the child named after the current language (CNetWork.lanague, e.g. "KO", "JA",
/// "EN"), again whenever the language changes.
/// </summary>
public class CswitchLanague : MonoBehaviour {
	string shown;

	void Update () {
		if(!CNetWork.Instance.lanague.Equals(shown)){
			shown = CNetWork.Instance.lanague;
			for(int i=0; i<transform.childCount; i++){
				transform.GetChild(i).gameObject.SetActive(transform.GetChild(i).name.Equals(shown));
			}
		}
	}
}
