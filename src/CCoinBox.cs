/*
 * Gives a box a gold value at start, either fixedincome or a weighted random pick over chance. On
 * its first Update it registers its root with CReloadScripts when the current stage's info entry
 * matches an adp number. When the player enters, it plays sound and effects and adds a "x gold"
 * notice to the UI list. It also adds the gold to CReloadScripts' total and hides itself once its
 * animation finishes.
 */
using UnityEngine;
using System.Collections.Generic;
public class CCoinBox : MonoBehaviour {
	bool isactive;
	public int fixedincome;
	public List<int> chance=new List<int>();
	int gold;
	bool isinit;
	void Start () {
		if (fixedincome>0) {
			gold=fixedincome;
		} else{
			int totalchance=0;
			for(int i=0;i<chance.Count;i++){
				totalchance+=chance[i];
			}
			// Weighted pick: with chance [5,3,2] the total is 10, and a roll of 6 falls in bucket
			// 1 (5 to 7), giving gold 4. Bucket i always pays i * 4.
			int roll=Random.Range(0,totalchance);
			
			totalchance=0;
			for(int i=0;i<chance.Count;i++){
				if(roll>=totalchance&&roll<totalchance+chance[i]){
					gold=i*4;
				}
				totalchance+=chance[i];
			}
		}
		// Bucket 0, an empty list or all-zero weights leave gold at 0, so it is raised to 1.
		if(gold <=0){
			gold=1;
		}
	}
	
	void Update () {
		if (!isinit) {
			bool isIn = false;
			for (int i=0; i<CNetWork.Instance.info.Length; ++i) {
				if(isIn) break;
				if (CNetWork.Instance.info [i].stage.Equals (Application.loadedLevelName)) {
					for (int j=0; j<CNetWork.Instance.adp.Count; ++j) {
						// Matches when the entry's displayed number times 10 equals the adp number
						// modulo 1000. For example, text "5" matches 1050.
						if (int.Parse (CNetWork.Instance.info [i].transform.FindChild ("number").GetComponent<TextMesh> ().text) * 10 == CNetWork.Instance.adp [j].number % 1000) {
							isIn=true;
						}
					}
				}
			}
			if (isIn) {
				bool isregistered=false;
				for(int i=0;i<CReloadScripts.Instance.boxs.Count;i++){
					if(CReloadScripts.Instance.boxs[i]==transform.root.gameObject){
						isregistered=true;
						break;
					}
				}
				if(!isregistered){
					CReloadScripts.Instance.boxs.Add(transform.root.gameObject);
				}
			}
			// Set whether or not a match was found, so this check runs only once.
			isinit=true;
		}
		if(isactive){
			// The money variant hides once its animation reaches a quarter. The other variant
			// hides when the Toolbox animation stops.
			if(transform.FindChild("Mesh").FindChild("S_Money2_Mesh")!=null){
				if(transform.FindChild("Mesh").FindChild("S_Money2_Mesh").animation["Take 001"].normalizedTime>=0.25f){
					isactive=false;
					gameObject.SetActive(false);
				}
			}
			else
				if(!transform.FindChild("Mesh").FindChild("Toolbox").animation.isPlaying){
					isactive=false;
					gameObject.SetActive(false);
				}
		}
	}
	void OnTriggerEnter(Collider coll){
		if(coll.tag.Equals("Player")){
			if(!isactive){
				audio.Play();
				isactive=true;
				transform.FindChild("FXExplosion_ring_sub").gameObject.SetActive(true);
				if(transform.FindChild("Mesh").FindChild("S_Money2_Mesh")!=null)
					transform.FindChild("Mesh").FindChild("S_Money2_Mesh").gameObject.SetActive(true);
				if(transform.FindChild("Mesh").FindChild("BoxDummy")!=null)
					transform.FindChild("Mesh").FindChild("BoxDummy").gameObject.SetActive(false);
				transform.FindChild("Mesh").FindChild("Toolbox").animation.Play();
				transform.FindChild("Mesh").FindChild("Toolbox").GetComponent<NcCurveAnimation>().enabled=true;
				// The isactive guard and the disabled collider stop the box from paying out twice.
				collider.enabled=false;
				GameObject notice=Instantiate(GameObject.Find("UI").transform.FindChild("displaygetitem").gameObject) as GameObject;
				notice.transform.parent=GameObject.Find("UI").transform;
				notice.transform.FindChild("items").FindChild("gold").gameObject.SetActive(true);
				// A new notice sits one unit right of the newest existing one, or at x 0 when the
				// list is empty.
				if(GameObject.Find("UI").GetComponent<CUIAnimation>().dip.Count>0){
					notice.transform.localPosition=new Vector3(GameObject.Find("UI").GetComponent<CUIAnimation>().dip[GameObject.Find("UI").GetComponent<CUIAnimation>().dip.Count-1].item.transform.localPosition.x+1,3.5f,0);
				}
				else{
					notice.transform.localPosition=new Vector3(0,3.5f,0);
				}
				notice.transform.FindChild("items").FindChild("gold").FindChild("text").GetComponent<TextMesh>().text="x "+gold;
				notice.transform.Rotate(0,180,0);
				notice.SetActive(true);
				for(int i=0;i<GameObject.Find("UI").GetComponent<CUIAnimation>().dip.Count;i++){
					GameObject.Find("UI").GetComponent<CUIAnimation>().dip[i].item.transform.localPosition+=Vector3.left;
				}
				GameObject.Find("UI").GetComponent<CUIAnimation>().dip.Add(new displaygetitmes(notice,3000));
				CReloadScripts.Instance.addgolds+=gold;
			}
		}
	}
}
