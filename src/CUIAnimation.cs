/*
 * Drives a four-panel menu: each frame, Update slides the up, right, down and left child panels
 * toward target local positions in 0.5-unit world steps, but only while
 * CReloadScripts.Instance.diecount is zero or below, and the targets depend on the isstart,
 * leftside, rightside and isup flags. Awake and Start resolve duplicate instances found through
 * FindObjectsOfType, keeping one and carrying savenumber over. In scene 1, LateUpdate copies
 * ranking data held on CNetWork.Instance (the player's record, friends, normal and hard world
 * lists) into TextMesh rows cloned from template frames, and redraws only when a network list
 * grows past the cached copy. start() keeps shared objects alive with DontDestroyOnLoad and loads
 * a stage asynchronously; in later scenes, Start shows the stage number parsed from the stage
 * name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CUIAnimation : MonoBehaviour {
	public bool isstart;
	/// <summary>
	/// Panel slots in the order 0 up, 1 right, 2 down, 3 left, filled by Start from child names;
	/// Update, LateUpdate, actionable and actiondisable all rely on these indices.
	/// </summary>
	GameObject[] ui = new GameObject[4];
	/// <summary>
	/// Cached copy of CNetWork's world list as of the last rebuild; LateUpdate compares counts to
	/// decide whether to redraw the rows.
	/// </summary>
	List<worldrankdata> wrp = new List<worldrankdata>();
	List<worldhardrankdata> whrp = new List<worldhardrankdata>();
	bool isstarted;
	public bool isup;
	public bool rightside;
	public bool leftside;
	public int savenumber;
	/// <summary>
	/// Latch set after LateUpdate first writes the player's own record, so the text and flag are
	/// not reassigned every frame.
	/// </summary>
	bool issettingnomal;
	bool issettinghard;
	bool issetting;
	Ray ray;
	RaycastHit hit;
	float alpha;
	AsyncOperation async;
	/// <summary>
	/// Wall-clock milliseconds (Ticks/10000) stamped at the end of each Update, so the next Update
	/// can subtract it to get the elapsed time for dip countdowns.
	/// </summary>
	long timer;
	/// <summary>
	/// True while the other audio sources are muted, so the mute or unmute scan runs only when
	/// CNetWork.Instance.sound changes rather than every frame.
	/// </summary>
	bool checksound;
	/// <summary>
	/// Item popups, each with a remaining display time in milliseconds, counted down and destroyed
	/// by Update.
	/// </summary>
	public List<displaygetitmes> dip = new List<displaygetitmes>();
	/// <summary>
	/// Friends already drawn as rows, kept sorted with fc; matched by fid against CNetWork's list
	/// to find new entries.
	/// </summary>
	public List<friendsdatapacket> frp = new List<friendsdatapacket>();
	/// <summary>
	/// Friends plus one entry whose fid is "Me" for the player; sorted with fc to find the player's
	/// position among friends.
	/// </summary>
	public List<friendsdatapacket> ranks = new List<friendsdatapacket>();
	sortfrp fc;
	
	// Use this for initialization
	void Awake () {
		// If another CUIAnimation exists, such as one carried over by start(), each instance with
		// isstart set is destroyed after its savenumber is copied, and this one takes isstart,
		// which selects the hidden-panel layout in Update.
		CUIAnimation[] temp = FindObjectsOfType (typeof(CUIAnimation))as CUIAnimation[];
		if(temp.Length > 1){
			for(int i=0; i<temp.Length; i++){
				if(temp[i].isstart){
					savenumber = temp[i].savenumber;	
					Destroy (temp[i].gameObject);
				}
			 }
			
			isstart = true;
			// Reset to 0 because Update animates panels only while diecount is zero or below.
			CReloadScripts.Instance.diecount = 0;
		}
	}

	void Start () {
		// Child names must match exactly, including "lesftside"; FindChild returns null for a
		// missing child and .gameObject then throws.
		ui[0] = transform.FindChild("upside").gameObject;
		ui[1] = transform.FindChild("rightside").gameObject;
		ui[2] = transform.FindChild("downside").gameObject;
		ui[3] = transform.FindChild("lesftside").gameObject;
		// Second duplicate pass: every instance not named exactly "UI" is destroyed after its
		// savenumber is copied. start() renames the carried-over object "ui(clone)", so that
		// object is removed here.
		CUIAnimation[] temp = FindObjectsOfType (typeof(CUIAnimation))as CUIAnimation[];
		if(temp.Length > 1){
			for(int i=0; i<temp.Length; i++){
				if(!temp[i].name.Equals("UI")){
					savenumber = temp[i].savenumber;	
					Destroy (temp[i].gameObject);
				}
			}
			isstart = true;
			CUVAni.Instance.isdone = true;
		}
		else{
			// Facebook and network setup happen only when no duplicate was found, and the network
			// is initialised only if it is not already connected.
			FaceBookManager.Instance.Init();
			if(!CNetWork.Instance.isConnect()){
				CNetWork.Instance.Init();
			}
		}
		// Scene 1 sets the volume of the first AudioSource on "Uicam", creates the sort comparer
		// and installs the web view; the event popup is tried only when an event is pending.
		if(Application.loadedLevel==1){
			AudioSource[] source =	GameObject.Find ("Uicam").GetComponents<AudioSource>();
			source[0].volume = CNetWork.Instance.volume;
			fc = new sortfrp();
			WebMediator.Install();
			if(CNetWork.Instance.ievent != null){
				ActivateWebView (); 
			}
		}
		if(Application.loadedLevel>1){
			// Splitting on "stage" turns "stage12" into ["", "12"], so parts[1] gives 12 for the
			// HUD. A name without "stage" leaves no parts[1] and throws.
			string[] parts = CNetWork.Instance.stagename.Split(new string[] {"stage"}, StringSplitOptions.None);
			transform.FindChild("Hud").FindChild("stage_name").FindChild("2").GetComponent<CImageNumber>().setnumber (int.Parse (parts[1]));
			if(CNetWork.Instance.ismodehard){
				transform.FindChild("Hud").FindChild("stage_name").FindChild("campaign").gameObject.SetActive(false);
				transform.FindChild("Hud").FindChild("stage_name").FindChild("hard").gameObject.SetActive(true);
			}
			transform.FindChild("c_result").localPosition = new Vector3(0,0,-15.66727f);
			transform.FindChild("c_result").gameObject.SetActive(false);
		}
		// lastdistance is pipe-separated: "350|4" adds a "Me" entry with distance 350 and diecount
		// 4. Both parts must parse as int.
		string[] myrecord = CNetWork.Instance.lastdistance.Split (new char[] {'|'});
		ranks.Add (new friendsdatapacket("Me", int.Parse(myrecord[0]), int.Parse (myrecord[1])));
		CNetWork.Instance.residuals.Clear();
	}

	void Update () {
		// When sound is off, mutes every AudioSource except those named "Uicam" or sharing
		// CReloadScripts.Instance's name. This is a one-time pass per toggle, so sources created
		// later are not muted until the setting flips again.
		if(!CNetWork.Instance.sound&&!checksound){
			AudioSource[] source =	  FindObjectsOfType (typeof(AudioSource)) as AudioSource[];
			for(int i=0; i<source.Length; i++){
				if(!source[i].name.Equals("Uicam")&&!source[i].name.Equals(CReloadScripts.Instance.name))
				source[i].mute = true;
			}
			checksound = true;
		}
		else if(CNetWork.Instance.sound&&checksound){
			AudioSource[] source =	  FindObjectsOfType (typeof(AudioSource)) as AudioSource[];
			for(int i=0; i<source.Length; i++){
				if(!source[i].name.Equals("Uicam")&&!source[i].name.Equals(CReloadScripts.Instance.name))
				source[i].mute = false;
			}
			checksound = false;
		}
		// Popups count down only while CUVAni.Instance.isdone is true.
		bool isnomal = false;
		if(!CUVAni.Instance.isdone){
			isnomal = true;
		}
		if(!isnomal&&dip.Count> 0){
			for(int i=0; i<dip.Count; i++){
				if(dip[i].time>0){
					// Subtracts the milliseconds elapsed since the previous Update: time 2000 with
					// a 16 ms frame becomes 1984.
					dip[i].time-=DateTime.Now.Ticks/10000-timer;
				}
				else{
					// An expired popup is destroyed and removed, and every remaining popup moves
					// one unit along +x, because subtracting Vector3.left adds 1 to x.
					Destroy (dip[i].item);
					dip.Remove(dip[i]);
					for(int j=0; j<dip.Count; j++){
						dip[j].item.transform.position -= Vector3.left;
					}
				}
			}
		}
		// Each branch below steps 0.5 world units per frame while the local coordinate is short of
		// its target, then snaps to the exact target, so slide speed depends on frame rate.
		if(CReloadScripts.Instance.diecount<=0){
			if(!isstart){
				CUVAni.Instance.isdone = false;
				// While leftside is set, the left panel heads for local x -2. On arrival in scene
				// 1 the minipop opens, and when not logged in, event1 is shown only if event4 is
				// not active.
				if(leftside){
					if(ui[3].transform.localPosition.x<-2f){
						ui[3].transform.position += Vector3.left*0.5f;}
					else{
						ui[3].transform.localPosition = new Vector3(-2,0,0);
						if(Application.loadedLevel==1){
							ui[3].transform.FindChild("snsrank").FindChild("minipop").gameObject.SetActive (true);
							
							if(!FaceBookManager.Instance.islogin){
								if(!ui[3].transform.FindChild("snsrank").FindChild ("minipop").FindChild ("event4").gameObject.activeInHierarchy){
									ui[3].transform.FindChild("snsrank").FindChild ("minipop").FindChild("event1").gameObject.SetActive (true);
								}
								else{
									ui[3].transform.FindChild("snsrank").FindChild ("minipop").FindChild("event1").gameObject.SetActive (false);
								}
							}
						}
					}
				 }
				else{
					// With leftside cleared, the left panel heads for local x -11.5, and the
					// minipop is hidden once it arrives.
					if(ui[3].transform.localPosition.x>-11.5f){
						ui[3].transform.position += Vector3.right*0.5f;}
					else{
						ui[3].transform.localPosition = new Vector3(-11.5f,0,0);
						ui[3].transform.FindChild("snsrank").FindChild("minipop").gameObject.SetActive (false);
					}
				}
				// While rightside is set, the right panel keeps stepping while local x is above
				// -7.5; this branch has no snap.
				if(rightside){
					if(ui[1].transform.localPosition.x>-7.5f){
						ui[1].transform.position += Vector3.right*0.5f;}
				}
				else{
					if(ui[1].transform.localPosition.x < 0){
						ui[1].transform.position += Vector3.left*0.5f;}
					else{
						ui[1].transform.localPosition = new Vector3(0,0,0);
					}
				}
				
				// The top panel moves only when isup is false; with isup set it stays where it is.
				if(!isup){
					if(ui[0].transform.localPosition.y >0){
						ui[0].transform.position -= new Vector3(0,0.5f,0);}
					else{
						ui[0].transform.localPosition = new Vector3(0,0,0);
					}
				}
				// The bottom panel always heads for local y 0 and then gets z -2.
				if(ui[2].transform.localPosition.y < 0){
				ui[2].transform.position += new Vector3(0,0.5f,0);}
				else{
					ui[2].transform.localPosition = new Vector3(0, 0, -2f);
				}
				
			}
			else{
				// Once started, all four panels move to their off-screen targets: top y 9.3,
				// bottom y -2.2, left x -10, right x 0.5.
				if(ui[0].transform.localPosition.y <9.3f)
					ui[0].transform.position += new Vector3(0,0.5f,0);
				else{
					ui[0].transform.localPosition = new Vector3(0,9.3f,0);
				}
				if(ui[2].transform.localPosition.y >-2.2f)
					ui[2].transform.position -= new Vector3(0,0.5f,0);
				else{
					ui[2].transform.localPosition = new Vector3(0, -2.2f, -2f);
				}
				if(ui[3].transform.localPosition.x>-10)
					ui[3].transform.position += Vector3.right*0.5f;
				else{
					ui[3].transform.localPosition = new Vector3(-10,0,0);
				}
				if(ui[1].transform.localPosition.x<0.5f)
					ui[1].transform.position += Vector3.left*0.5f;
				else{
					ui[1].transform.localPosition = new Vector3(0.5f,0,0);
				}
			}
		}
		// Stamped after all of this frame's work, so the next frame's subtraction covers one full
		// frame.
		timer = DateTime.Now.Ticks/10000;
	}
	
	void LateUpdate(){
		// All ranking and inventory display work below happens only in scene 1.
		if(Application.loadedLevel==1){
			if(WebMediator.IsVisible())
				ProcessMessages();
			// Bands on UI_Inventory's world y: 40 to 42.2 shows each bottom button's "deactive"
			// child, and 30 to 32 hides it. Outside these bands the state is left as it is; for
			// example, y 41 shows, y 31 hides and y 35 changes nothing.
			if(GameObject.Find ("UI_Inventory").transform.position.y>40){
				if(GameObject.Find("UI_Inventory").transform.position.y<42.2f){
					for(int i=0; i<ui[2].transform.childCount; i++){
						if(ui[2].transform.GetChild (i).childCount > 0&&ui[2].transform.GetChild (i).FindChild ("deactive")!=null){
							ui[2].transform.GetChild (i).FindChild ("deactive").gameObject.SetActive(true);
						}
					}
				}
			}
			else if(GameObject.Find ("UI_Inventory").transform.position.y>30){
				if(GameObject.Find("UI_Inventory").transform.position.y<32){
					for(int i=0; i<ui[2].transform.childCount; i++){
						if(ui[2].transform.GetChild (i).childCount > 0&&ui[2].transform.GetChild (i).FindChild ("deactive")!=null){
							ui[2].transform.GetChild (i).FindChild ("deactive").gameObject.SetActive(false);
						}
					}
				}
			}
			
			if(CNetWork.Instance.lastdistance!=null){
				if(!issettingnomal){
					string[] arr = CNetWork.Instance.lastdistance.Split (new char[] {'|'});
					transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("distance").GetComponent<TextMesh>().text = arr[0]+ " ( "+arr[1]+" )";
					// The rank number and medal appear only for ranks 100 and below, with gold,
					// silver and bronze for ranks 1 to 3.
					if(CNetWork.Instance.noramlrank<=100){
						transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("rank").GetComponent<TextMesh>().text =CNetWork.Instance.noramlrank.ToString();
						if(CNetWork.Instance.noramlrank==1){
							transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("rank").FindChild("gold").gameObject.SetActive(true);
						}
						else if(CNetWork.Instance.noramlrank==2){
							transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("rank").FindChild("silver").gameObject.SetActive(true);
						}
						else if(CNetWork.Instance.noramlrank==3){
							transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("rank").FindChild("bronze").gameObject.SetActive(true);
						}
					}
					
					// The flag texture is loaded from Resources under Flags/ by country code; the
					// same distance text also fills the friend-ranking header.
					Texture2D flage = Resources.Load("Flags/"+CNetWork.Instance.country) as Texture2D;
					transform.FindChild("lesftside").FindChild("snsrank").transform.FindChild("frame").FindChild("distance").GetComponent<TextMesh>().text = arr[0]+ " ( "+arr[1]+" )";
					transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("flags").GetComponent<MeshRenderer>().material.mainTexture = null;
					transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("flags").GetComponent<MeshRenderer>().material.mainTexture = flage;
					issettingnomal = true;
				}
				
			}
			// This method only turns the achievement "new" badge on, whenever CNetWork holds
			// entries in ndp.
			if(CNetWork.Instance.ndp.Count>0){
				transform.FindChild("downside").FindChild ("btn_archiment").FindChild ("new_image").gameObject.SetActive (true);
			}
			
			//frps
			if(!FaceBookManager.Instance.islogin&&CNetWork.Instance.frp.Count>0){
				CNetWork.Instance.frp.Clear();
				ranks.RemoveAll (r => !r.fid.Equals("Me"));
				frp.Clear ();
			}
			// Keeps the local copy empty whenever the network friend list is empty.
			if(frp.Count>0&&CNetWork.Instance.frp.Count<=0){
				frp.Clear ();
			}
			// New friends are found by comparing fid.
			if(CNetWork.Instance.frp.Count>frp.Count){
				// Each network friend missing from frp gets a row cloned from friends_frame,
				// placed at y 3.7 - 1.8*i by network index (i=2 gives 0.1), with its two buttons
				// renamed "<i>_sendbox" and "<i>_sendkey".
				for(int i=0; i<CNetWork.Instance.frp.Count; i++){
					bool islisted = false;
					for(int j=0; j<frp.Count; j++){
						if(frp[j].fid.Equals(CNetWork.Instance.frp[i].fid)){
							islisted = true;
						}
					}
					if(!islisted){
						ranks.Add (new friendsdatapacket(CNetWork.Instance.frp[i].fid,CNetWork.Instance.frp[i].distance,CNetWork.Instance.frp[i].diecount));
						frp.Add(new friendsdatapacket(CNetWork.Instance.frp[i].fid,CNetWork.Instance.frp[i].distance,CNetWork.Instance.frp[i].diecount));
						frp.Sort(fc);
						GameObject frame = Instantiate(transform.FindChild("lesftside").FindChild("friends_frame").gameObject) as GameObject;
						frame.transform.parent = transform.FindChild("lesftside").FindChild("snsrank").FindChild("scroll");
						frame.transform.localPosition = new Vector3(-0.88f, 3.7f-(1.8f*i), -1f);
						frame.transform.FindChild("btn_sign").FindChild("enable").FindChild("btn_sendbox").name = i+"_sendbox";
						frame.transform.FindChild ("btn_windupkey").FindChild ("enable").FindChild ("btn_windupkey").name = i+"_sendkey";
						frame.transform.Rotate(0,180,0);
						frame.GetComponent<CSnsFrameScripts>().Init (CNetWork.Instance.frp[i].fid, "name", CNetWork.Instance.frp[i].distance, CNetWork.Instance.frp[i].diecount);
						frame.SetActive(true);
						// After each addition, every row's rank is reset to its index in the
						// re-sorted frp, matched through CSnsFrameScripts.id against fid.
						for(int j=0;j<frp.Count;j++){
							for(int k=0; k<transform.FindChild("lesftside").FindChild("snsrank").FindChild("scroll").childCount; k++){
								if(transform.FindChild("lesftside").FindChild("snsrank").FindChild("scroll").GetChild(k).GetComponent<CSnsFrameScripts>().id.Equals(frp[j].fid))
									transform.FindChild("lesftside").FindChild("snsrank").FindChild("scroll").GetChild(k).GetComponent<CSnsFrameScripts>().setRank (j);
							}
						}
						ranks.Sort(fc);
						// The player's rank among friends is the 1-based index of "Me" in sorted
						// ranks: index 2 shows 3. If "Me" is absent, 1001 is shown.
						int rank = 1001;
						for(int k=0; k<ranks.Count; k++){
							if(ranks[k].fid.Equals("Me")){
								rank = k+1;
							}
						}
						transform.FindChild("lesftside").FindChild("snsrank").transform.FindChild("frame").FindChild("rank").GetComponent<TextMesh>().text = rank.ToString();
					}
				}
			}
			// The world list is rebuilt only when the network list is longer than the cached one.
			// Active rows are destroyed; the template row "frame" stays.
			if(CNetWork.Instance.wrp.Count>wrp.Count){
				wrp.Clear();
				// Destroying while walking childCount is fine because Unity defers Destroy until
				// after the current frame's updates, so child indices stay stable in this loop.
				for(int i=0; i<transform.FindChild("lesftside").FindChild("worldrank").FindChild("scroll").childCount; i++){
					if(transform.FindChild("lesftside").FindChild("worldrank").FindChild("scroll").GetChild(i).gameObject.activeInHierarchy && !transform.FindChild("lesftside").FindChild("worldrank").FindChild("scroll").GetChild(i).name.Equals("frame"))
						Destroy(transform.FindChild("lesftside").FindChild("worldrank").FindChild("scroll").GetChild(i).gameObject);
				}
											
				// Each entry clones the template "frame", places it 1.8 lower per index from y
				// 3.7, turns it 180° about y, and names it by rank. The template is hidden after
				// the loop so it does not show as a row.
				for(int i=0; i<CNetWork.Instance.wrp.Count; i++){
					GameObject frame = Instantiate(transform.FindChild("lesftside").FindChild("worldrank").FindChild("scroll").FindChild ("frame").gameObject) as GameObject;
					frame.transform.parent = transform.FindChild("lesftside").FindChild("worldrank").FindChild("scroll");
					frame.transform.localPosition = new Vector3(1.5f, 3.7f-(i*1.8f),0f);
					frame.transform.Rotate(0,180,0);
					frame.gameObject.SetActive(true);
					frame.transform.FindChild("name").GetComponent<TextMesh>().text = CNetWork.Instance.wrp[i].name;
					frame.transform.FindChild("rank").GetComponent<TextMesh>().text = CNetWork.Instance.wrp[i].rank.ToString();
					frame.transform.FindChild("distance").GetComponent<TextMesh>().text = CNetWork.Instance.wrp[i].stage+" ( "+CNetWork.Instance.wrp[i].diecount+" )";
					// The flag is set only for a non-empty country code; otherwise the clone keeps
					// the template's texture.
					if(CNetWork.Instance.wrp[i].country.Length>0){
						Texture2D flage = Resources.Load("Flags/"+CNetWork.Instance.wrp[i].country) as Texture2D;
						frame.transform.FindChild("flags").GetComponent<MeshRenderer>().material.mainTexture = null;
						frame.transform.FindChild("flags").GetComponent<MeshRenderer>().material.mainTexture = flage;
					}
					if(CNetWork.Instance.wrp[i].rank==1){
						frame.transform.FindChild("rank").FindChild("gold").gameObject.SetActive(true);
					}
					else if(CNetWork.Instance.wrp[i].rank==2){
						frame.transform.FindChild("rank").FindChild("silver").gameObject.SetActive(true);
					}
					else if(CNetWork.Instance.wrp[i].rank==3){
						frame.transform.FindChild("rank").FindChild("bronze").gameObject.SetActive(true);
					}
					frame.name = CNetWork.Instance.wrp[i].rank.ToString();
					wrp.Add (CNetWork.Instance.wrp[i]);
				}
				transform.FindChild("lesftside").FindChild("worldrank").FindChild("scroll").FindChild ("frame").gameObject.SetActive(false);
			}
			// Same rebuild for the hard list, except the text shows distance in metres instead of
			// the death count.
			if(CNetWork.Instance.whrp.Count>whrp.Count){
				whrp.Clear();
				for(int i=0; i<transform.FindChild("lesftside").FindChild("worldhardrank").FindChild("scroll").childCount; i++){
					if(transform.FindChild("lesftside").FindChild("worldhardrank").FindChild("scroll").GetChild(i).gameObject.activeInHierarchy && !transform.FindChild("lesftside").FindChild("worldhardrank").FindChild("scroll").GetChild(i).name.Equals("frame"))
						Destroy(transform.FindChild("lesftside").FindChild("worldhardrank").FindChild("scroll").GetChild(i).gameObject);
				}
											
				for(int i=0; i<CNetWork.Instance.whrp.Count; i++){
					GameObject frame = Instantiate(transform.FindChild("lesftside").FindChild("worldhardrank").FindChild("scroll").FindChild ("frame").gameObject) as GameObject;
					frame.transform.parent = transform.FindChild("lesftside").FindChild("worldhardrank").FindChild("scroll");
					frame.transform.localPosition = new Vector3(1.5f, 3.7f-(i*1.8f),0f);
					frame.transform.Rotate(0,180,0);
					frame.gameObject.SetActive(true);
					frame.transform.FindChild("name").GetComponent<TextMesh>().text = CNetWork.Instance.whrp[i].name;
					frame.transform.FindChild("rank").GetComponent<TextMesh>().text = CNetWork.Instance.whrp[i].rank.ToString();
					frame.transform.FindChild("distance").GetComponent<TextMesh>().text = CNetWork.Instance.whrp[i].stage+" ( "+CNetWork.Instance.whrp[i].distance+" m )";
					if(CNetWork.Instance.whrp[i].country.Length>0){
						Texture2D flage = Resources.Load("Flags/"+CNetWork.Instance.whrp[i].country) as Texture2D;
						frame.transform.FindChild("flags").GetComponent<MeshRenderer>().material.mainTexture = null;
						frame.transform.FindChild("flags").GetComponent<MeshRenderer>().material.mainTexture = flage;
					}
					if(CNetWork.Instance.whrp[i].rank==1){
						frame.transform.FindChild("rank").FindChild("gold").gameObject.SetActive(true);
					}
					else if(CNetWork.Instance.whrp[i].rank==2){
						frame.transform.FindChild("rank").FindChild("silver").gameObject.SetActive(true);
					}
					else if(CNetWork.Instance.whrp[i].rank==3){
						frame.transform.FindChild("rank").FindChild("bronze").gameObject.SetActive(true);
					}
					frame.name = CNetWork.Instance.whrp[i].rank.ToString();
					whrp.Add (CNetWork.Instance.whrp[i]);
				}
				transform.FindChild("lesftside").FindChild("worldhardrank").FindChild("scroll").FindChild ("frame").gameObject.SetActive(false);
			}
		}
	}

	public void setUpMyRank(){
		// Repeats LateUpdate's one-time player-row update for callers who need to refresh it; it
		// does not touch issettingnomal.
		string[] arr = CNetWork.Instance.lastdistance.Split (new char[] {'|'});
		transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("distance").GetComponent<TextMesh>().text = arr[0]+ " ( "+arr[1]+" )";
		if(CNetWork.Instance.noramlrank<=100){
			transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("rank").GetComponent<TextMesh>().text =CNetWork.Instance.noramlrank.ToString();
			if(CNetWork.Instance.noramlrank==1){
				transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("rank").FindChild("gold").gameObject.SetActive(true);
			}
			else if(CNetWork.Instance.noramlrank==2){
				transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("rank").FindChild("silver").gameObject.SetActive(true);
			}
			else if(CNetWork.Instance.noramlrank==3){
				transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("rank").FindChild("bronze").gameObject.SetActive(true);
			}
		}

		Texture2D flage = Resources.Load("Flags/"+CNetWork.Instance.country) as Texture2D;
		transform.FindChild("lesftside").FindChild("snsrank").transform.FindChild("frame").FindChild("distance").GetComponent<TextMesh>().text = arr[0]+ " ( "+arr[1]+" )";
		transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("flags").GetComponent<MeshRenderer>().material.mainTexture = null;
		transform.FindChild("lesftside").FindChild("worldrank").transform.FindChild("frame").FindChild("flags").GetComponent<MeshRenderer>().material.mainTexture = flage;
	}

	public void start(string stagename, int number){	
		// Once a level load has begun, async is set and further calls do nothing.
		if(async==null){
			AudioSource[] source = GetComponents<AudioSource>();
		    // Needs at least two AudioSources on this object; the second one is played.
		    source[1].Play();
			isstart = true;
			isstarted = true;
			CUVAni.Instance.iswait = false;
			CUVAni.Instance.isdone = true;
			rightside = false; 
			CNetWork.Instance.savenumber = number;
			CNetWork.Instance.startsavenumber = number;
			// Uses one wind key unless the keys are unlimited; the server is told when connected,
			// otherwise the change is written to file.
			if(!CNetWork.Instance.isunlimitkey()){
				CNetWork.Instance.windkey--;
				if(CNetWork.Instance.isConnect()){
					CNetWork.Instance.send("req : usekey");
				}
				else{
					CNetWork.Instance.writetofile();
				}
			}
			if(CNetWork.Instance.boostingitem>=0){
				CItemRoulette[] items = FindObjectsOfType(typeof(CItemRoulette))as CItemRoulette[];
				for(int j =0; j<items.Length; j++){
					items[j].reset ();
				}
			}
			CNetWork.Instance.stagestarttime = DateTime.Now.Ticks/10000;
			// Renamed so that it no longer matches "UI" in Start's duplicate check in the loaded
			// scene.
			name = "ui(clone)";
			if(GameObject.Find("Timer")!=null){
				DontDestroyOnLoad(GameObject.Find ("Timer"));
				GameObject.Find("Timer").GetComponent<CTextData>().resettimer();
			}
			// These singletons, this UI and UI_StageSelect survive the scene load; "Timer" is kept
			// and reset only if it exists.
			DontDestroyOnLoad(AndroidManager.Instance);
			DontDestroyOnLoad(FaceBookManager.Instance);
			DontDestroyOnLoad(CNetWork.Instance);
			DontDestroyOnLoad(CUVAni.Instance);
			DontDestroyOnLoad (gameObject);
			transform.FindChild ("loadingprogress").gameObject.SetActive (true);
			DontDestroyOnLoad (GameObject.Find ("UI_StageSelect"));
			async = Application.LoadLevelAsync (stagename);
		}
	}

	public void actionable(int i){
		// Only 1 (right) and 3 (left) have an effect, matching the ui slot indices; other values
		// are ignored.
		if(i==1){
			rightside = true;
		}
		if(i==3){
			leftside = true;
		}
	}

	public void actiondisable(int i){
		// Clears the same two flags that actionable sets; other values are ignored.
		if(i==1){
			rightside = false;
		}
		if(i==3){
			leftside = false;
		}
	}

	Vector3 GetMousePosition() {
		// The first touch takes priority over the mouse.
		if(Input.touchCount>0){
			return Input.GetTouch(0).position;
		}
		else
			return Input.mousePosition;
	}

	Vector3  GetWorldMousePosition() {
		Vector3 mousePos = GetMousePosition();
		Vector3 tmpVec = transform.position;
		// Converts the screen point through Uicam's camera at depth 50.
		return GameObject.Find ("Uicam").camera.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, 50f));
	}

	private void OnApplicationFocus(bool focusStatus) {
		// Losing focus clears isdone, which stops popup countdowns, and pauses CUVAni.
		if(!focusStatus){
			CUVAni.Instance.isdone =false;
			CUVAni.Instance.pause ();
			
		}
	}
	
	private void OnApplicationPause(bool pauseStatus){
		// Runs when pauseStatus is false, with the same effect as losing focus.
		if(!pauseStatus){
			CUVAni.Instance.isdone = false;
			CUVAni.Instance.pause();
		}
	}
	
	void ActivateWebView() {
		// The event page opens only if more than 86,400,000 ms (24 hours) have passed since
		// ticktime. The event is cleared either way, so it is tried once per Start.
		if(DateTime.Now.Ticks/10000 - CNetWork.Instance.ticktime > 86400000){
			WebMediator.LoadUrl(CNetWork.Instance.ievent.url); 
			WebMediator.SetMargin (150, 90, 150, 130);
			WebMediator.Show(); 
			transform.FindChild("eventpop").gameObject.SetActive(true);
		}
		CNetWork.Instance.ievent = null;
	}
	public void DeactivateWebView() {
		WebMediator.Hide(); 
		// Loading about:blank after hiding replaces the page still held by the web view.
		WebMediator.LoadUrl("about:blank");
	}

	private void ProcessMessages() {
	}


}
