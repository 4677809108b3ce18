/*
 * Fills its TextMesh once at start with a price or count from CNetWork.Instance, chosen by the
 * index string. ibp supplies three entries and iip the rest, and an unknown index leaves the text
 * unchanged.
 */
using UnityEngine;

public class CPriceInfo : MonoBehaviour {
	public string index;
	// Use this for initialization
	void Start () {
		// Index strings must match exactly, including case.
		if (index.Equals ("DoubleDroping")) {
			GetComponent<TextMesh>().text = CNetWork.Instance.ibp.doubledrop.ToString();
		}else if (index.Equals ("StartQuickSlot")) {
			GetComponent<TextMesh>().text = CNetWork.Instance.ibp.qucikslot.ToString();
		}else if (index.Equals ("QuickConveyer")) {
			GetComponent<TextMesh>().text = CNetWork.Instance.ibp.quickonvayer.ToString();
		}else if (index.Equals ("UnlockEp")) {
			// These two entries append the value to "$ 0.", so a stored value of 99 shows as "$
			// 0.99".
			GetComponent<TextMesh>().text = "$ 0."+CNetWork.Instance.iip.unlockep.ToString();
		}else if (index.Equals ("NextStage")) {
			GetComponent<TextMesh>().text = "$ 0."+CNetWork.Instance.iip.unlocknextstage.ToString();
		}else if (index.Equals ("FreeConvayer")) {
			// The remaining entries show the raw value as given by ToString.
			GetComponent<TextMesh>().text = CNetWork.Instance.iip.freeconvayer.ToString();
		}else if (index.Equals ("FreePetbot")) {
			GetComponent<TextMesh>().text = CNetWork.Instance.iip.freepetbot.ToString();
		}else if (index.Equals ("FreeQuick")) {
			GetComponent<TextMesh>().text = CNetWork.Instance.iip.freequick.ToString();
		}else if (index.Equals ("Bettery")) {
			GetComponent<TextMesh>().text = CNetWork.Instance.iip.bettery.ToString();
		}else if (index.Equals ("Memory")) {
			GetComponent<TextMesh>().text = CNetWork.Instance.iip.memory.ToString();
		}else if (index.Equals ("Continue")) {
			GetComponent<TextMesh>().text = CNetWork.Instance.iip.countinue.ToString();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
