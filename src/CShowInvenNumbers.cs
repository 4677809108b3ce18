/*
 * Shows a count on a TextMesh for one inventory slot and opens a popup when that text object is
 * clicked. Slots 0 and 1 track the count of the CNetWork invp entry with the same number, while
 * slots 2 to 7 each stand for a set of four consecutive invp entries and show a separate tally
 * taken from revcount. Update enlarges the object on press, cancels if the pointer leaves it, and
 * on release opens either the slot's popup or popup_f. revial spends invp[0] and invp[1] plus one
 * of each set piece, reports this to the server and refreshes the backbox icons through
 * checkcollect.
 */
using UnityEngine;

public class CShowInvenNumbers : MonoBehaviour {
	/// <summary>
	/// Selects the slot: 0 or 1 for a plain counter, 2 to 7 for a four-piece set; it also names the
	/// popup child to show and the number sent by revial.
	/// </summary>
	public int index;

	private Vector3 scale;
	private Vector3 upscale;
	private Ray ray;
	private RaycastHit hit;
	private bool ispick;
	/// <summary>
	/// For slots 0 and 1 this is the last shown invp count; for sets it is the smallest count among
	/// the four pieces. It starts at -1 so the first Update always loads it.
	/// </summary>
	private int count=-1;
	/// <summary>
	/// The number shown for a set slot, seeded from revcount and raised by one on each revial that
	/// passes its stock check; it is kept apart from count.
	/// </summary>
	private int displaycount=-1;
	// Use this for initialization
	void Start () {
		scale = this.transform.localScale;
		// Size used while the object is pressed, 20% larger than the size stored at Start; the
		// release and cancel paths put scale back.
		upscale = this.transform.localScale*1.2f;
	}
	
	// Update is called once per frame
	void Update () {
		// Comparing with the cached value means the TextMesh is only rewritten when the count
		// changes; invp must already hold entries.
		if (index<2&&CNetWork.Instance.invp.Count>0&&CNetWork.Instance.invp[index].count!=count) {
			count=CNetWork.Instance.invp[index].count;		
			this.GetComponent<TextMesh>().text=""+count;
		}
		// Runs while count is still negative, so for sets it normally loads once after invp
		// arrives; if the smallest piece count is itself negative it reloads every frame.
		if (count<0&&CNetWork.Instance.invp.Count>0) {
			// revcount is indexed from zero for set 2, so set 2 reads revcount[0] and set 7 reads
			// revcount[5].
			displaycount = CNetWork.Instance.revcount[index-2];
			if(index ==2)
			{
				// Each set covers invp entries 4*index-6 to 4*index-3: set 2 takes 2 to 5, set 7
				// takes 22 to 25. Starting from 999999 and keeping the smaller value leaves the
				// lowest count, e.g. counts 3, 1, 4, 2 give count 1.
				int tmpcount=999999;
				for(int i=2;i<6;i++)
				{
					if(CNetWork.Instance.invp[i].count<tmpcount)
						tmpcount=CNetWork.Instance.invp[i].count;
				}
				count = tmpcount;
				this.GetComponent<TextMesh>().text=""+displaycount;
			}
			else if(index==3)
			{
				int tmpcount=999999;
				for(int i=6;i<10;i++)
				{
					if(CNetWork.Instance.invp[i].count<tmpcount)
						tmpcount=CNetWork.Instance.invp[i].count;
				}
				count = tmpcount;
				this.GetComponent<TextMesh>().text=""+displaycount;
			}
			else if(index==4)
			{
				int tmpcount=999999;
				for(int i=10;i<14;i++)
				{
					if(CNetWork.Instance.invp[i].count<tmpcount)
						tmpcount=CNetWork.Instance.invp[i].count;
				}
				count = tmpcount;
				this.GetComponent<TextMesh>().text=""+displaycount;
			}
			else if(index==5)
			{
				int tmpcount=999999;
				for(int i=14;i<18;i++)
				{
					if(CNetWork.Instance.invp[i].count<tmpcount)
						tmpcount=CNetWork.Instance.invp[i].count;
				}
				count = tmpcount;
				this.GetComponent<TextMesh>().text=""+displaycount;
			}
			else if(index==6)
			{
				int tmpcount=999999;
				for(int i=18;i<22;i++)
				{
					if(CNetWork.Instance.invp[i].count<tmpcount)
						tmpcount=CNetWork.Instance.invp[i].count;
				}
				count = tmpcount;
				this.GetComponent<TextMesh>().text=""+displaycount;
			}
			else if(index==7)
			{
				int tmpcount=999999;
				for(int i=22;i<26;i++)
				{
					if(CNetWork.Instance.invp[i].count<tmpcount)
						tmpcount=CNetWork.Instance.invp[i].count;
				}
				count = tmpcount;
				this.GetComponent<TextMesh>().text=""+displaycount;
			}
		}

		// Press: a ray from the Uicam camera through the mouse picks this object when the hit has
		// the same name, so any other object with this name would count too.
		if (Input.GetButtonDown("Fire1")) {
			ray = GameObject.Find("Uicam").camera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray,out hit)) {
				if(hit.transform.name.Equals(this.name)) {
					this.transform.localScale = upscale;
					ispick=true;
				}
			}
		}
		// While picked, the ray is cast again each frame; moving onto another object or onto empty
		// space drops the pick, so a release only counts if the pointer is still over this object.
		if (ispick) {
			ray = GameObject.Find("Uicam").camera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray,out hit)) {
				if(!hit.transform.name.Equals(this.name)) {
					this.transform.localScale = scale;				
					ispick=false;
				}			
			}else{
				this.transform.localScale = scale;				
				ispick=false;			
			}
			
			// On release, a slot with a positive count opens its popup: children of popup that
			// have their own children are hidden first, then popup and the child named after index
			// are shown. With a count of zero or less, popup_f is shown instead.
			if(Input.GetButtonUp("Fire1")){
				if(count>0){
					for(int i=0;i<this.transform.root.FindChild("popup").childCount;i++)
					{
						if(this.transform.root.FindChild("popup").GetChild(i).childCount>0)
							this.transform.root.FindChild("popup").GetChild(i).gameObject.SetActive(false);
					}
					// Hands this instance to the CUI_Inventory component on UI_Inventory through
					// its index field.
					GameObject.Find("UI_Inventory").GetComponent<CUI_Inventory>().index=this;
					this.transform.root.FindChild("popup").gameObject.SetActive(true);
					this.transform.root.FindChild("popup").FindChild(index.ToString()).gameObject.SetActive(true);
				}else{
					this.transform.root.FindChild("popup_f").gameObject.SetActive(true);
				}
				this.transform.localScale = scale;				
				ispick=false;
				
			}
		}

	}

	/// <summary>
	/// Sorts invp entries by their own index field, not list position, into six groups of four, 2
	/// to 5 for inve1 up to 22 to 25 for inve6, and counts entries with a positive count in each.
	/// Each group's backbox then has all children hidden and one shown: complete when more than
	/// three are held, collect for one to three, empty for none.
	/// </summary>
	void checkcollect(){
		int[] owned = new int[6];
		// owned[0] to owned[5] belong to objects inve1 to inve6.
		for (int i=0; i<6; i++) {
				owned[i]=0;		
		}
		for (int i=0; i<CNetWork.Instance.invp.Count; i++) {
		
			if (CNetWork.Instance.invp [i].index > 1 && CNetWork.Instance.invp [i].index < 6) {
				if (CNetWork.Instance.invp [i].count > 0) {
					owned [0]++;
				}		
			} else if (CNetWork.Instance.invp [i].index > 5 && CNetWork.Instance.invp [i].index < 10) {
				if (CNetWork.Instance.invp [i].count > 0) {
					owned [1]++;
				}
			} else if (CNetWork.Instance.invp [i].index > 9 && CNetWork.Instance.invp [i].index < 14) {
				if (CNetWork.Instance.invp [i].count > 0) {
					owned [2]++;
				}
			} else if (CNetWork.Instance.invp [i].index > 13 && CNetWork.Instance.invp [i].index < 18) {
				if (CNetWork.Instance.invp [i].count > 0) {
					owned [3]++;
				}
			} else if (CNetWork.Instance.invp [i].index > 17 && CNetWork.Instance.invp [i].index < 22) {
				if (CNetWork.Instance.invp [i].count > 0) {
					owned [4]++;
				}
			} else if (CNetWork.Instance.invp [i].index > 21 && CNetWork.Instance.invp [i].index < 26) {
				if (CNetWork.Instance.invp [i].count > 0) {
					owned [5]++;
				}
			}
		
		}
		for (int i=0; i<6; i++) {
		
			if (owned [i] > 3) {
				for(int j=0;j<this.transform.root.FindChild("inve"+(i+1)).FindChild("backbox").childCount;j++)
				{
					this.transform.root.FindChild("inve"+(i+1)).FindChild("backbox").GetChild(j).gameObject.SetActive(false);
				}				
				this.transform.root.FindChild("inve"+(i+1)).FindChild("backbox").FindChild("complete").gameObject.SetActive(true);
			}	else if (owned [i] > 0) {
				for(int j=0;j<this.transform.root.FindChild("inve"+(i+1)).FindChild("backbox").childCount;j++)
				{
					this.transform.root.FindChild("inve"+(i+1)).FindChild("backbox").GetChild(j).gameObject.SetActive(false);
				}
				this.transform.root.FindChild("inve"+(i+1)).FindChild("backbox").FindChild("collect").gameObject.SetActive(true);
			
			} else {
				for(int j=0;j<this.transform.root.FindChild("inve"+(i+1)).FindChild("backbox").childCount;j++)
				{
					this.transform.root.FindChild("inve"+(i+1)).FindChild("backbox").GetChild(j).gameObject.SetActive(false);
				}
				this.transform.root.FindChild("inve"+(i+1)).FindChild("backbox").FindChild("empty").gameObject.SetActive(true);
			}
		
		
		}
	
	}
	/// <summary>
	/// Uses one copy of the set chosen by index. Each set costs a fixed amount of invp[0] and
	/// invp[1]: set 2 needs 1 and 1, set 3 needs 1 and 2, set 4 needs 2 and 1, set 5 needs 2 and 3,
	/// set 6 needs 3 and 3, set 7 needs 4 and 4. Short stock opens sub_popup and changes nothing.
	/// </summary>
	public void revial(){
		bool isshort=false;
		// Each test is count <= cost minus one, the same bound the branches below use, e.g. set 5
		// with invp[1] at 2 is short because 2 <= 2.
		if (index == 2) {
			if(CNetWork.Instance.invp[0].count<=0)
				isshort=true;
			if(CNetWork.Instance.invp[1].count<=0)
				isshort=true;
		} else if (index == 3) {
			if(CNetWork.Instance.invp[0].count<=0)
				isshort=true;
			if(CNetWork.Instance.invp[1].count<=1)
				isshort=true;

		} else if (index == 4) {
			if(CNetWork.Instance.invp[0].count<=1)
				isshort=true;
			if(CNetWork.Instance.invp[1].count<=0)
				isshort=true;
		}else if (index == 5) {
			if(CNetWork.Instance.invp[0].count<=1)
				isshort=true;
			if(CNetWork.Instance.invp[1].count<=2)
				isshort=true;
		}else if (index == 6) {
			if(CNetWork.Instance.invp[0].count<=2)
				isshort=true;
			if(CNetWork.Instance.invp[1].count<=2)
				isshort=true;
		}else if (index == 7) {
			if(CNetWork.Instance.invp[0].count<=3)
				isshort=true;
			if(CNetWork.Instance.invp[1].count<=3)
				isshort=true;
		}	
		if (isshort) {
			this.transform.root.FindChild("sub_popup").gameObject.SetActive(true);
			return;		
		}
	
		// Clears the result popup before showing a new one: children that have children are hidden
		// unless they carry CswitchLanague.
		for (int i = 0; i < this.transform.root.FindChild("popup_s").childCount; i++) {
				if(this.transform.root.FindChild("popup_s").GetChild(i).childCount>0 && this.transform.root.FindChild("popup_s").GetChild(i).GetComponent<CswitchLanague>()==null)
					this.transform.root.FindChild("popup_s").GetChild(i).gameObject.SetActive(false);
			}

		// Copies the template effect into popup_s, places it at a fixed local spot and activates
		// the copy, leaving the template as it is; each call that gets past the shortage check
		// adds another object named effect.
		GameObject effect = Instantiate(this.transform.root.FindChild("popup_s").FindChild("FXExplosion_ring_sub").gameObject) as GameObject;
		effect.transform.parent = this.transform.root.FindChild("popup_s");
		effect.transform.localPosition = new Vector3 (-0.1002381f, 0.7650864f, -2);
		effect.gameObject.SetActive (true);

		effect.name = "effect";
	

		// For set 2 the loop over entries 0 to 5 takes the cost of 1 and 1 from invp[0] and
		// invp[1] together with one of each piece 2 to 5; the other sets subtract their cost
		// directly and then loop over their four pieces. E.g. invp[0]=3 and invp[1]=2 become 2 and
		// 1.
		if (index == 2 && CNetWork.Instance.invp[0].count>0 && CNetWork.Instance.invp[1].count>0) {
			count--;
			displaycount++;
			for(int i=0;i<6;i++)
			{
				CNetWork.Instance.invp[i].count--;
			}
			this.GetComponent<TextMesh>().text=""+displaycount;
			// Local counts change first; the server gets a req : popinven message with the set
			// number only when connected.
			if(CNetWork.Instance.isConnect())
				CNetWork.Instance.send("req : popinven : 2");
			this.transform.root.FindChild("popup_s").gameObject.SetActive(true);
			this.transform.root.FindChild("popup_s").FindChild(index.ToString()).gameObject.SetActive(true);
			// Runs after the counts drop so the backbox icons reflect pieces that may have reached
			// zero.
			checkcollect();
		} else if (index == 3 && CNetWork.Instance.invp[0].count>0 &&  CNetWork.Instance.invp[1].count>1) {
			count--;
			displaycount++;
			// Set 3 costs one of invp[0] and two of invp[1]; e.g. 1 and 2 become 0 and 0.
			CNetWork.Instance.invp[1].count-=2;
			CNetWork.Instance.invp[0].count--;
			for(int i=6;i<10;i++)
			{
				CNetWork.Instance.invp[i].count--;
			}			
			this.GetComponent<TextMesh>().text=""+displaycount;
			if(CNetWork.Instance.isConnect())
				CNetWork.Instance.send("req : popinven : 3");
			this.transform.root.FindChild("popup_s").gameObject.SetActive(true);
			this.transform.root.FindChild("popup_s").FindChild(index.ToString()).gameObject.SetActive(true);
			checkcollect();
		} else if (index == 4 && CNetWork.Instance.invp[0].count > 1 && CNetWork.Instance.invp[1].count > 0) {
			count--;
			displaycount++;
			CNetWork.Instance.invp[0].count-=2;
			CNetWork.Instance.invp[1].count--;
			for(int i=10;i<14;i++)
			{
				CNetWork.Instance.invp[i].count--;
			}			
			this.GetComponent<TextMesh>().text=""+displaycount;
			if(CNetWork.Instance.isConnect())
				CNetWork.Instance.send("req : popinven : 4");
			this.transform.root.FindChild("popup_s").gameObject.SetActive(true);
			this.transform.root.FindChild("popup_s").FindChild(index.ToString()).gameObject.SetActive(true);
			checkcollect();
		} else if (index == 5 && CNetWork.Instance.invp[0].count > 1 && CNetWork.Instance.invp[1].count > 2) {
			count--;
			displaycount++;
			CNetWork.Instance.invp[0].count-=2;
			CNetWork.Instance.invp[1].count-=3;
			for(int i=14;i<18;i++)
			{
				CNetWork.Instance.invp[i].count--;
			}			
			this.GetComponent<TextMesh>().text=""+displaycount;
			if(CNetWork.Instance.isConnect())
				CNetWork.Instance.send("req : popinven : 5");
			this.transform.root.FindChild("popup_s").gameObject.SetActive(true);
			this.transform.root.FindChild("popup_s").FindChild(index.ToString()).gameObject.SetActive(true);
			checkcollect();
		} else if (index == 6 && CNetWork.Instance.invp[0].count > 2 && CNetWork.Instance.invp[1].count > 2) {
			count--;
			displaycount++;
			CNetWork.Instance.invp[0].count-=3;
			CNetWork.Instance.invp[1].count-=3;
			for(int i=18;i<22;i++)
			{
				CNetWork.Instance.invp[i].count--;
			}			
			this.GetComponent<TextMesh>().text=""+displaycount;
			if(CNetWork.Instance.isConnect())
				CNetWork.Instance.send("req : popinven : 6");
			this.transform.root.FindChild("popup_s").gameObject.SetActive(true);
			this.transform.root.FindChild("popup_s").FindChild(index.ToString()).gameObject.SetActive(true);
			checkcollect();
		} else if (index == 7 && CNetWork.Instance.invp[0].count > 3 && CNetWork.Instance.invp[1].count > 3) {
			count--;
			displaycount++;
			CNetWork.Instance.invp[0].count-=4;
			CNetWork.Instance.invp[1].count-=4;
			for(int i=22;i<26;i++)
			{
				CNetWork.Instance.invp[i].count--;
			}			
			this.GetComponent<TextMesh>().text=""+displaycount;
			if(CNetWork.Instance.isConnect())
				CNetWork.Instance.send("req : popinven : 7");
			this.transform.root.FindChild("popup_s").gameObject.SetActive(true);
			this.transform.root.FindChild("popup_s").FindChild(index.ToString()).gameObject.SetActive(true);
			checkcollect();
		}
	}
}
