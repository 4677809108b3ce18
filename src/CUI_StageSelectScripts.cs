/*
 * Drives a stage selection panel that slides like the inventory and shows either the normal list
 * (stagelist) or the hard-mode list (stagelist_h). Each CStageInfo under a list is matched to
 * CNetWork stage numbers by parsing its "number" TextMesh as an integer. Its defaulticon is then
 * set to the clear, normal, disable or lock child and activated. In scene index 1, the pending
 * unlockstage list is applied and then cleared. The stage data lists are rebuilt whenever the
 * network copies become longer than the local ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUI_StageSelectScripts : MonoBehaviour {

	/// <summary>
	/// Controls slide direction in Update: true raises the panel, false lowers it.
	/// </summary>
	public bool isactive;
	public List<stagedata> sdata = new List<stagedata>();
	/// <summary>
	/// Local copy of hard-mode stage data; its length is compared with CNetWork.Instance.hsdata to
	/// trigger a rebuild.
	/// </summary>
	public List<stagedata> hsdata = new List<stagedata>();
	public GameObject selecetstage;
	private Transform localtransform;

	/// <summary>
	/// When more than one instance exists, this object is destroyed and the stagelist of the first
	/// two found instances is hidden. Update later reactivates the list on whichever instance
	/// remains while CUVAni.Instance.isdone is false.
	/// </summary>
	void Awake(){
		CUI_StageSelectScripts[] scriptlist = (CUI_StageSelectScripts[])FindObjectsOfType(typeof(CUI_StageSelectScripts));
		if(scriptlist.Length>1){
			Destroy(this.gameObject);
			scriptlist[0].transform.FindChild("stagelist").gameObject.SetActive(false);
			scriptlist[1].transform.FindChild("stagelist").gameObject.SetActive(false);
		}
		

	}


	// Use this for initialization
	void Start () {
		// The transform is cached for the slide code in Update.
		localtransform = transform;
		selecetstage = transform.FindChild("stagelist").FindChild("stage1").gameObject;

		// LockArea1 needs more than six locked stages, while LockArea2 needs more than one. For
		// example, a count of 3 shows only LockArea2.
		if(CNetWork.Instance.lockedstage.Count>6){
			transform.FindChild("stagelist").FindChild("LockArea1").gameObject.SetActive(true);
		}
		if(CNetWork.Instance.lockedstage.Count>1){
			transform.FindChild("stagelist").FindChild("LockArea2").gameObject.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// While CUVAni.Instance.isdone is false, the list for the current mode is kept active; the
		// other list is not deactivated here.
		if(!CUVAni.Instance.isdone){
			if(!transform.FindChild("stagelist").gameObject.activeInHierarchy&&!CNetWork.Instance.ismodehard){
				transform.FindChild("stagelist").gameObject.SetActive(true);
			}
			
			if(!transform.FindChild("stagelist_h").gameObject.activeInHierarchy&&CNetWork.Instance.ismodehard){
				transform.FindChild("stagelist_h").gameObject.SetActive(true);
			}
		}

		// Rising overshoot snaps to y 42.2 with z 17. Lowering has no snap, so from 42.2 the panel
		// stops at 29.2, the first value at or below 30.
		if(isactive){
			if(localtransform.position.y<42.2f){
				localtransform.position += Vector3.up;
			}
			else if(localtransform.position.y>42.2f){
				localtransform.position = new Vector3(-56.36659f,42.2f,17f);
			}
		}
		else{
			if(localtransform.position.y>30f){
				localtransform.position += Vector3.down;
			}
		}

		// The items child is hidden once the panel is at or below y 30 and shown only when it is
		// at or above 42.2.
		if(transform.position.y<=30f){
			if(transform.FindChild("items").gameObject.activeInHierarchy){
				transform.FindChild("items").gameObject.SetActive(false);
			}
		}
		if(transform.position.y>=42.2f){
			if(!transform.FindChild("items").gameObject.activeInHierarchy){
				transform.FindChild("items").gameObject.SetActive(true);
			}
		}

	}

	void LateUpdate(){
		// Pending unlocks are applied only when the loaded scene index is 1.
		if(Application.loadedLevel==1){
			if(CNetWork.Instance.unlockstage.Count>0){

				// The first unlocked stage number decides which lock area is removed: below 25
				// hides LockArea1, above 25 hides LockArea2, and exactly 25 hides neither.
				if(CNetWork.Instance.unlockstage[0]<25){
					transform.FindChild("stagelist").FindChild("LockArea1").gameObject.SetActive(false);
				}
				if(CNetWork.Instance.unlockstage[0]>25){
					transform.FindChild("stagelist").FindChild("LockArea2").gameObject.SetActive(false);
				}
				// int.Parse throws if a stage's number text is not an integer.
				CStageInfo[] s = transform.FindChild("stagelist").GetComponentsInChildren<CStageInfo>();
				// First pass: each unlocked stage shows only its stage_disable icon, with the
				// number hidden.
				for(int i=0;i<CNetWork.Instance.unlockstage.Count;i++){
					for(int j=0;j<s.Length;j++){
						if(CNetWork.Instance.unlockstage[i]==int.Parse(s[j].transform.FindChild("number").GetComponent<TextMesh>().text)){
							s[j].defaulticon = s[j].transform.FindChild("stage_disable").gameObject;
							s[j].transform.FindChild("stage_lock").gameObject.SetActive(false);
							s[j].transform.FindChild("stage_normal").gameObject.SetActive(false);
							s[j].transform.FindChild("number").gameObject.SetActive(false);
							s[j].transform.FindChild("stage_disable").gameObject.SetActive(false);
							s[j].transform.FindChild("stage_clear").gameObject.SetActive(false);
							s[j].transform.FindChild("stage_normal").gameObject.SetActive(false);
							s[j].defaulticon.SetActive(true);
						}
					}

				}

				// Second pass: an unlocked stage that also has an sdata entry switches to
				// stage_clear (state "c") or stage_normal, with its number visible. Unlocked
				// stages without an sdata entry keep the disabled icon from the first pass.
				for(int i=0;i<CNetWork.Instance.unlockstage.Count;i++){
					for(int j=0;j<s.Length;j++){
						if(CNetWork.Instance.unlockstage[i]==int.Parse(s[j].transform.FindChild("number").GetComponent<TextMesh>().text)){
							for(int k=0;k<CNetWork.Instance.sdata.Count;k++){
								if(CNetWork.Instance.sdata[k].stage==CNetWork.Instance.unlockstage[i])
								{
									if(CNetWork.Instance.sdata[k].state.Equals("c")){
										s[j].defaulticon = s[j].transform.FindChild("stage_clear").gameObject;
										s[j].isclear = true;
									}
									else{
										s[j].defaulticon = s[j].transform.FindChild("stage_normal").gameObject;
									}
									s[j].transform.FindChild("stage_lock").gameObject.SetActive(false);
									s[j].transform.FindChild("number").gameObject.SetActive(true);
									s[j].transform.FindChild("stage_disable").gameObject.SetActive(false);
									s[j].transform.FindChild("stage_clear").gameObject.SetActive(false);
									s[j].transform.FindChild("stage_normal").gameObject.SetActive(false);
									s[j].defaulticon.SetActive(true);
								}
							}
						}
					}
					
				}
				// The list is cleared so the same unlocks are not applied again on later frames.
				CNetWork.Instance.unlockstage.Clear();
			}
		}
		if(CNetWork.Instance.ismodehard){
			// Rebuilds only when the network hard-mode list has grown. Each entry restyles the
			// matching stage and is then appended to the local copy, so both lists end up the same
			// length.
			if(hsdata.Count<CNetWork.Instance.hsdata.Count){
				hsdata.Clear();
				CStageInfo[] s = transform.FindChild("stagelist_h").GetComponentsInChildren<CStageInfo>();
				for(int i=0;i<CNetWork.Instance.hsdata.Count;i++){
					for(int j=0;j<s.Length;j++){
						// State "c" marks the stage as cleared and uses the clear icon; any other
						// state uses the normal icon.
						if(CNetWork.Instance.hsdata[i].stage==int.Parse(s[j].transform.FindChild("number").GetComponent<TextMesh>().text))
						{
							if(CNetWork.Instance.hsdata[i].state.Equals("c")){
								s[j].defaulticon = s[j].transform.FindChild("stage_clear").gameObject;
								s[j].isclear = true;
							}
							else{
								s[j].defaulticon = s[j].transform.FindChild("stage_normal").gameObject;
							}
							s[j].transform.FindChild("number").gameObject.SetActive(true);
							s[j].transform.FindChild("stage_disable").gameObject.SetActive(false);
							s[j].transform.FindChild("stage_clear").gameObject.SetActive(false);
							s[j].transform.FindChild("stage_normal").gameObject.SetActive(false);
							s[j].defaulticon.SetActive(true);
						}
					}
					hsdata.Add(CNetWork.Instance.hsdata[i]);					
				}
			}
		}
		else{
			// The normal-mode rebuild follows the same steps as hard mode and then applies
			// lockedstage.
			if(sdata.Count<CNetWork.Instance.sdata.Count){
				sdata.Clear();
				CStageInfo[] s = transform.FindChild("stagelist").GetComponentsInChildren<CStageInfo>();
				for(int i=0;i<CNetWork.Instance.sdata.Count;i++){
					for(int j=0;j<s.Length;j++){

						if(CNetWork.Instance.sdata[i].stage==int.Parse(s[j].transform.FindChild("number").GetComponent<TextMesh>().text))
						{

							if(CNetWork.Instance.sdata[i].state.Equals("c")){
								s[j].defaulticon = s[j].transform.FindChild("stage_clear").gameObject;
								s[j].isclear = true;
							}
							else{
								s[j].defaulticon = s[j].transform.FindChild("stage_normal").gameObject;
							}
							s[j].transform.FindChild("number").gameObject.SetActive(true);
							s[j].transform.FindChild("stage_disable").gameObject.SetActive(false);
							s[j].transform.FindChild("stage_clear").gameObject.SetActive(false);
							s[j].transform.FindChild("stage_normal").gameObject.SetActive(false);
							s[j].defaulticon.SetActive(true);
						}
					}
					sdata.Add(CNetWork.Instance.sdata[i]);
				}

				// Runs after the sdata pass, so a stage listed as locked ends with the lock icon
				// and isclear false, even if sdata marked it cleared.
				for(int i=0;i<CNetWork.Instance.lockedstage.Count;i++){
					for(int j=0;j<s.Length;j++){
						if(CNetWork.Instance.lockedstage[i]==int.Parse(s[j].transform.FindChild("number").GetComponent<TextMesh>().text)){
							s[j].transform.FindChild("number").gameObject.SetActive(false);
							s[j].transform.FindChild("stage_clear").gameObject.SetActive(false);
							s[j].transform.FindChild("stage_disable").gameObject.SetActive(false);
							s[j].transform.FindChild("stage_normal").gameObject.SetActive(false);
							s[j].transform.FindChild("stage_lock").gameObject.SetActive(true);
							s[j].isclear = false;
							s[j].defaulticon = s[j].transform.FindChild("stage_lock").gameObject;
						}
					}
				}
			}

		}
	}
}
