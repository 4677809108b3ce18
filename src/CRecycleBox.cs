/*
 * A pickup box. When the player enters its trigger, it plays its effects, disables its colliders
 * and draws one child of "recycleboxitem" by weighted chance. The drawn child is shown, and when
 * connected it is also recorded in CReloadScripts counters. The drawn item spawns a notice in the
 * UI and grows to scale 4; five seconds later the parent is deactivated. On its first Update, the
 * box registers its root in CReloadScripts.Instance.boxs if a CNetWork info entry for this level
 * matches an adp number.
 */
using UnityEngine;
using System.Collections.Generic;

public class CRecycleBox : MonoBehaviour {
	private bool isactive;
	private string itemname;
	private bool iscopy;
	/// <summary>
	/// Holds one weight per item child, read in child order in Start, so each index here matches
	/// the GetChild index.
	/// </summary>
	public List<int> boxchance = new List<int>();
	private bool checktime;
	private long lasttime;
	private bool isinit;
	private int itemindex = -1;
	public string armor = "75";
	public string damage = "25";
	private long timer = 5000;
	// Use this for initialization
	void Awake () {
		transform.parent.FindChild("invocation_effect").gameObject.SetActive(false);
	}
	void Start () {	
		for(int i=0 ; i < transform.FindChild ("recycleboxitem").childCount ; i++){
			transform.FindChild("recycleboxitem").GetChild(i).gameObject.SetActive(false);
			boxchance.Add(transform.FindChild("recycleboxitem").GetChild(i).GetComponent<CRecycleBoxAtrribute>().chance);
		}
		lasttime = System.DateTime.Now.Ticks/10000;
		animation.Stop();
	}
	
	// Update is called once per frame
	void Update () {
		if(!isinit){
			bool checkexist = false;
			for(int i=0 ; i < CNetWork.Instance.info.Length ; i++){
				if(checkexist){
					break;	
				}
				if(CNetWork.Instance.info[i].stage.Equals(Application.loadedLevelName)){
					for(int j=0 ; j < CNetWork.Instance.adp.Count ; j++){
						// This matches when the info's displayed number times 10 equals the last
						// three digits of an adp number. For example, text "12" matches number
						// 4120, since 4120 % 1000 = 120.
						if(int.Parse(CNetWork.Instance.info[i].transform.FindChild("number").GetComponent<TextMesh>().text)*10 ==
						  	(CNetWork.Instance.adp[j].number%1000)){
							checkexist = true;	
						}
					}
				}
			}
			if(checkexist){
				bool isregistered = false;
				for(int i=0 ; i < CReloadScripts.Instance.boxs.Count ; i++){
					// Boxes are tracked by their root object, so each root is added to the list at
					// most once.
					if(CReloadScripts.Instance.boxs[i] == transform.root.gameObject){
						isregistered = true;
						break;
					}	
				}
				if(!isregistered){
					CReloadScripts.Instance.boxs.Add(transform.root.gameObject);	
				}
			}
			isinit = true;
		}
		if(isactive){
			int chance = 0;
			for(int i=0 ; i < boxchance.Count ; i ++){
				chance += boxchance[i];	
			}	
			// Picks 0 to total-1. With weights 30 and 70, 0..29 gives item 0 and 30..99 item 1. If
			// the total is 0, Range returns 0 and no item is chosen.
			int roll = Random.Range(0, chance);
			chance = 0;
			// Item 0 is taken here. In the loop below, index 0 can never match because roll is
			// already at least boxchance[0], so a draw activates at most one item.
			if(roll < boxchance[0]){
				itemindex = 0;
				transform.FindChild("recycleboxitem").GetChild(0).gameObject.SetActive(true);
				itemname = transform.FindChild("recycleboxitem").GetChild(0).name;
				if(CNetWork.Instance.isConnect()){
					// An index under 100 is recorded as is in invp. Index 103 instead records 28
					// and adds one gold.
					if(transform.FindChild("recycleboxitem").GetChild(0).GetComponent<CRecycleBoxAtrribute>().index < 100){
						CReloadScripts.Instance.openbox ++;
						CReloadScripts.Instance.invp.Add(
							transform.FindChild("recycleboxitem").GetChild(0).GetComponent<CRecycleBoxAtrribute>().index
						);	
					}else if(transform.FindChild("recycleboxitem").GetChild(0).GetComponent<CRecycleBoxAtrribute>().index == 103){
						CReloadScripts.Instance.openbox += 1;
						CReloadScripts.Instance.invp.Add(28);
						CReloadScripts.Instance.addgolds += 1;
					}
				}
			}else{
				for(int i=0 ; i < boxchance.Count ; i++){
					// The weights form cumulative ranges. With weights 30, 50 and 20 and a roll of
					// 85, item 1 covers 30..79 and item 2 covers 80..99, so i becomes 2.
					if(roll >= chance && roll < chance + boxchance[i]){
						itemindex = i;
						transform.FindChild("recycleboxitem").GetChild(i).gameObject.SetActive(true);
						itemname = transform.FindChild("recycleboxitem").GetChild(i).name;
						if(CNetWork.Instance.isConnect()){
							if(transform.FindChild("recycleboxitem").GetChild(i).GetComponent<CRecycleBoxAtrribute>().index < 100){
								CReloadScripts.Instance.openbox ++;
								CReloadScripts.Instance.invp.Add(
									transform.FindChild("recycleboxitem").GetChild(i).GetComponent<CRecycleBoxAtrribute>().index
								);	
							}else if(transform.FindChild("recycleboxitem").GetChild(i).GetComponent<CRecycleBoxAtrribute>().index == 103){
								CReloadScripts.Instance.openbox += 1;
								CReloadScripts.Instance.invp.Add(28);
								CReloadScripts.Instance.addgolds += 1;
							}
						}
						
					}
					chance += boxchance[i];
				}
			}
			checktime = true;
			
			isactive = false;
		}
		if(itemindex >= 0){
			if(!iscopy){
				// The UI's "displaygetitem" template is copied only once, guarded by iscopy. Older
				// notices shift left by 1, and the new one sits 1 to the right of the last one, or
				// at x 0 when none exist. The new notice is then added to dip with 3000.
				GameObject notice = Instantiate(GameObject.Find("UI").transform.FindChild("displaygetitem").gameObject) as GameObject;
				notice.transform.parent = GameObject.Find("UI").transform;
				if(notice.transform.FindChild("items").FindChild(itemname) != null){
					notice.transform.FindChild("items").FindChild(itemname).gameObject.SetActive(true);
				}
				if(GameObject.Find("UI").GetComponent<CUIAnimation>().dip.Count > 0){
					notice.transform.localPosition = new Vector3(
						GameObject.Find("UI").GetComponent<CUIAnimation>().dip[
							GameObject.Find("UI").GetComponent<CUIAnimation>().dip.Count - 1].item.transform.localPosition.x + 1,
						3.5f,
						0);
				}else{
					notice.transform.localPosition = new Vector3(0, 3.5f, 0);
				}
				notice.transform.Rotate(0,180,0);
				notice.SetActive(true);
				for(int i=0 ; i < GameObject.Find("UI").GetComponent<CUIAnimation>().dip.Count ; i++){
					GameObject.Find("UI").GetComponent<CUIAnimation>().dip[i].item.transform.localPosition+=new Vector3(-1,0,0);
				}
				GameObject.Find("UI").GetComponent<CUIAnimation>().dip.Add(new displaygetitmes(notice,3000));
				iscopy = true;
			}
			// The item grows by 0.2 per frame until its x scale reaches 4, then its scale is fixed
			// at 4, 4, 1.
			if(transform.FindChild("recycleboxitem").localScale.x < 4){
				transform.FindChild("recycleboxitem").localScale+= new Vector3(0.2f, 0.2f, 0.0f);
			}else{
				transform.FindChild("recycleboxitem").localScale = new Vector3(4.0f, 4.0f, 1.0f);
			}
		}
		if(checktime){
			// The countdown starts only after the draw. With 16 ms frames, 5000 ms runs out in
			// about 313 frames.
			timer -= System.DateTime.Now.Ticks/10000 - lasttime;
			if(timer <= 0)
				transform.parent.gameObject.SetActive(false);
		}
		lasttime = System.DateTime.Now.Ticks/10000;
	}
	public void active(){
		// This collider and every child BoxCollider are turned off so the trigger cannot fire
		// again.
		collider.enabled = false;
		audio.Play();
		transform.parent.FindChild("invocation_effect").gameObject.SetActive(true);
		transform.FindChild("Dummy_Body").localScale = new Vector3(0.0f, 0.0f, 0.0f);
		isactive = true;
		BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>();
		for(int i=0 ; i < colliders.Length ; i++){
			colliders[i].enabled = false;
		}
		transform.root.FindChild("Recyclebox2").animation.Play();
	}
	void OnTriggerEnter(Collider coll){
		if(coll.tag.Equals("Player")){
			// itemindex stays -1 until a draw, which blocks a second activation.
			if(itemindex < 0)
			active();
		}
	}
}
