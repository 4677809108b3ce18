/*
 * Runs a side-scrolling stage. It moves the camera after the object named "Player" and feeds item
 * icons onto a conveyor belt under the UI. The pointer can pick the front belt item, or the
 * quick-slot item, and drop it as a physics object. Start reads stage data and boosts from the
 * CNetWork and CReloadScripts singletons and places the camera. Update then handles fade, pause,
 * the tutorial step, camera follow, item generation from generator areas, belt motion and picking,
 * in that order. The frame state is shared: conveyorbelt (front at index 0), waitnextitem (the
 * next item shown), saveitem (quick slot) and pickobject/ispick (the dragged copy). Most timers
 * are wall-clock milliseconds from DateTime.Now.Ticks/10000, so they keep running while
 * Time.timeScale is 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CMainOpenScene : MonoBehaviour {
	/// <summary>
	/// Reused for both UI-camera and world-camera raycasts within one frame, so each use re-aims it
	/// first.
	/// </summary>
	protected Ray ray;
	protected RaycastHit hit;
	/// <summary>
	/// Fourteen icon templates, filled in Start from the children "0" to "13" of UI/Icons. The list
	/// index equals the item number used for CItemControll and for the weighted chance list.
	/// </summary>
	List<GameObject> generateitem=new List<GameObject>();
	/// <summary>
	/// Items on the belt in generation order. Index 0 is the front item, the one a click picks and
	/// the one shown highlighted.
	/// </summary>
	public List<CItemControll> conveyorbelt=new List<CItemControll>();
	/// <summary>
	/// Picked copies are appended here once they are released with gravity on.
	/// </summary>
	List<GameObject> items=new List<GameObject>();
	/// <summary>
	/// Player height at the last camera adjustment. A change of at least 1 unit from it queues a
	/// camera glide.
	/// </summary>
	float prevy=116.4f;
	public float srartpostion=156;
	/// <summary>
	/// Millisecond timestamp taken at the end of the previous Update. The current time minus this
	/// value is the frame delta used for level-0 belt speed and the pick-lock countdown.
	/// </summary>
	double movetimer=0;
	/// <summary>
	/// Set in Start from the level, grown by deltaTime each unpaused frame and reset to 0 whenever
	/// an item is generated.
	/// </summary>
	float addtime=0;
	float timer;
	GameObject uicamera;
	GameObject pickobject;
	/// <summary>
	/// Height above the player at which a dragged item is held. setDropDistance changes it.
	/// </summary>
	float dropdistance=7;
	float itemspeed=1.0f;
	int itemside=1;
	/// <summary>
	/// movingtime and movingdir are parallel queues. Each entry pairs a deadline in milliseconds
	/// with a direction of +1 or -1, and only the front entry drives the camera.
	/// </summary>
	List<double> movingtime=new List<double>();
	List<int> movingdir=new List<int>();
	float camy=0;
	int nextitem=-1;
	float prevx=0;
	public Vector3 spoint;
	bool ispick=false;
	double timertime;
	double moveytime;
	double delaytime;
	double cameradelayyime=0;
	/// <summary>
	/// Number of counted belt picks allowed before the 2000 ms pick lock. It is 10, or 20 when the
	/// luckybox boost is used.
	/// </summary>
	int uselimit=10;
	/// <summary>
	/// Millisecond timestamp that gates item generation. An item comes once now &gt; genertaortimer
	/// - generateTime*1000. Example: generated at t, so genertaortimer = t+1800; with generateTime
	/// 1 the next item comes after t+800.
	/// </summary>
	double genertaortimer=0;
	GameObject spot;
	/// <summary>
	/// 1, or 2 when the fastbelt boost is used in Start.
	/// </summary>
	public int scaleswitch=1;
	GameObject hud;
	/// <summary>
	/// The next item shown at local (7,-5.4,9) before it joins the belt. It is pushed onto the belt
	/// on the next generation and destroyed when the player leaves every generator area.
	/// </summary>
	CItemControll waitnextitem=null;
	/// <summary>
	/// The CStageInfo whose object name matches CNetWork.Instance.stagename. It gates the boosts
	/// and the quick slot.
	/// </summary>
	CStageInfo selected;
	bool ispause=false;
	/// <summary>
	/// Index of the generator area that holds the player, or -1 when none does or fever is active.
	/// </summary>
	int gitemindex=-1;
	/// <summary>
	/// Quick-slot item. Its body stays inactive while stored; the UI icon under quick/Icon shows
	/// which item it is.
	/// </summary>
	CItemControll saveitem=null;
	GameObject generator;
	GameObject frame;
	/// <summary>
	/// The Fade child is activated here so that Start can fetch its material.
	/// </summary>
	void Awake(){

		System.GC.Collect();
		CReloadScripts.Instance.playBGM();
		transform.FindChild("Fade").gameObject.SetActive(true);
	}
	/// <summary>
	/// Camera height above the player, copied from CReloadScripts in Start.
	/// </summary>
	public float playerdisty=0;
	private float prevplayerpos=0;
	/// <summary>
	/// Millisecond timestamp before which clicks on the belt do not pick. delaypick sets it 100 ms
	/// ahead.
	/// </summary>
	double delaytimer=0;
	public float startdistance=0;
	/// <summary>
	/// Start fills the cached scene references and timestamps, places the camera, spawns friend
	/// signs, resolves the stage info and uses up any boost flags.
	/// </summary>
	void Start () {
		float endpoint=0;
		// If several end points share the stage name the last one found wins; if none does,
		// endpoint stays 0.
		foreach(CGameEndPoint gs in (FindObjectsOfType(typeof(CGameEndPoint)) as CGameEndPoint[])){
			if(gs.name.Equals(CNetWork.Instance.stagename)){
				endpoint=gs.transform.position.x;
			}
		}
		float playerdistance=GameObject.Find("Player").transform.position.x-endpoint;
		float startpoint=GameObject.Find("Player").transform.position.x;
		// Ticks are 100 ns units, so Ticks/10000 gives milliseconds, the time base used by all
		// timers here.
		timertime=DateTime.Now.Ticks/10000;
		moveytime=DateTime.Now.Ticks/10000;
		movetimer=DateTime.Now.Ticks/10000;
		spot=GameObject.Find("DisplaySpot");
		hud=GameObject.Find("Hud");
		generator=GameObject.Find("Item_Generator");
		uicamera=GameObject.Find("Uicam").gameObject;
		spot.SetActive(false);
		frame=GameObject.Find("Frame");
		fadematerial=transform.FindChild ("Fade").GetComponent<MeshRenderer>().material;
		// Level 0 gives 2, level 1 gives 1.5 and level 2 gives 1.
		addtime=2-CLevelScripts.Instance.level*0.5f;
		playerdisty=CReloadScripts.Instance.playerdisty;
		spoint=GameObject.Find("Player").transform.position;
		// The start position is saved only when no save is active and CNetWork.Instance.savenumber
		// is 0 or less, so a restart keeps an existing save.
		if(!CReloadScripts.Instance.isOnSave&&CNetWork.Instance.savenumber<=0){
			CReloadScripts.Instance.save(GameObject.Find("Player").transform.position);
		}
		prevy=GameObject.Find("Player").transform.position.y;
		hud.transform.FindChild("diecount").GetComponent<TextMesh>().text=CReloadScripts.Instance.diecount.ToString();
		CNetWork.Instance.camtoplayer=transform.position.y-GameObject.Find("Player").transform.position.y;
		CNetWork.Instance.camtoplayer=18;
		// The camera starts 6 units to the left of the player's x and camtoplayer above the
		// player's y.
		transform.position=new Vector3(spoint.x-6,GameObject.Find("Player").transform.position.y+CNetWork.Instance.camtoplayer,transform.position.z);
		for(int a=0;a<14;a++){
			generateitem.Add(GameObject.Find("UI").transform.FindChild("Icons").Find(a.ToString()).gameObject);
		}


		// A friend sign is cloned only for entries whose distance lies within [startdistance,
		// startdistance + playerdistance], and only if the "Friends_Sign_Display" template exists.
		if(CNetWork.Instance.fdp.Count>0){ 
			if(GameObject.Find("Friends_Sign_Display")!=null){
				for(int a=0;a<CNetWork.Instance.fdp.Count;a++){
					if(CNetWork.Instance.fdp[a].distance>=startdistance&&CNetWork.Instance.fdp[a].distance<=startdistance+playerdistance){
						GameObject g=Instantiate(GameObject.Find("Friends_Sign_Display")) as GameObject;
						g.GetComponent<CFriendSignDisplay>().Init(CNetWork.Instance.fdp[a].fid,"name",CNetWork.Instance.fdp[a].distance,startpoint);
					}
				}
			}

		}
		foreach( CStageInfo s in CNetWork.Instance.info){
			if(s.gameObject.name.Equals(CNetWork.Instance.stagename)){
				selected=s;
			}
		}
		// Each boost flag is cleared when used, so it applies to one stage start, and only if the
		// selected stage allows it.
		if(CNetWork.Instance.pusseboost.luckybox&&selected.isenabldouble){
			CNetWork.Instance.pusseboost.luckybox=false;
			uselimit=20;
		}
		if(CNetWork.Instance.pusseboost.startslot&&selected.isenableslot){
			CNetWork.Instance.pusseboost.startslot=false;
		}
		if(CNetWork.Instance.pusseboost.fastbelt&&selected.isenableswitch){
			CNetWork.Instance.pusseboost.fastbelt=false;
			scaleswitch=2;
		}
	}
	Material fadematerial;
	float alpha=0;
	float framealpha=0;
	/// <summary>
	/// Counted belt picks since the last pick lock.
	/// </summary>
	int usecount=0;
	/// <summary>
	/// Milliseconds left on the pick lock. While above 0, belt and slot-store clicks are ignored.
	/// </summary>
	long tdelay=0;
	CLockControll lockcontrol;
	bool issetting=false;
	Vector3 centerdir;

	/// <summary>
	/// One frame, in this order: quick-slot fill, fade, pause state, UI buttons, the tutorial step,
	/// then (if not paused) camera follow, generation, belt motion, clicks and dragging, falloff
	/// reset and the lock countdown, and last the movetimer stamp.
	/// </summary>
	void Update () {
		// The lock display is searched for until the UI exists, then cached.
		if(lockcontrol==null){
			if( GameObject.Find("UI")!=null){
				lockcontrol=GameObject.Find("UI").transform.FindChild("Hud").FindChild("nonefever").FindChild("locked").GetComponent<CLockControll>();
			}
		}
		// A pending start-slot item is placed into the quick slot once: the matching icon is
		// turned on, a hidden copy is made, and startslotitem is set back to -1 so this block does
		// not run again.
		if(CNetWork.Instance.startslotitem>=0&&!GameObject.Find("Player").GetComponent<CCharacterController>().reset&&!CReloadScripts.Instance.isendstage&&GameObject.Find("UI")!=null&&selected.isenableslot){
			GameObject.Find("UI").transform.FindChild("quick").FindChild("fill").gameObject.SetActive(true);
			GameObject.Find("UI").transform.FindChild("quick").FindChild("empty").gameObject.SetActive(false);
			if(CNetWork.Instance.startslotitem==0){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelBox").gameObject.SetActive(true);

			}else if(CNetWork.Instance.startslotitem==1){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelPlate4").gameObject.SetActive(true);

			}else if(CNetWork.Instance.startslotitem==2){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelPlate3").gameObject.SetActive(true);

			}else if(CNetWork.Instance.startslotitem==3){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelPlate2").gameObject.SetActive(true);

			}else if(CNetWork.Instance.startslotitem==4){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelPlate1").gameObject.SetActive(true);

			}else if(CNetWork.Instance.startslotitem==5){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Coke").gameObject.SetActive(true);

			}else if(CNetWork.Instance.startslotitem==6){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("ice").gameObject.SetActive(true);

			}else if(CNetWork.Instance.startslotitem==7){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Boost").gameObject.SetActive(true);

			}else if(CNetWork.Instance.startslotitem==8){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Balloon").gameObject.SetActive(true);

			}else if(CNetWork.Instance.startslotitem==9){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Prop_Booster").gameObject.SetActive(true);
				
			}else if(CNetWork.Instance.startslotitem==10){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("JetPack").gameObject.SetActive(true);
				
			}else if(CNetWork.Instance.startslotitem==11){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SpringJump").gameObject.SetActive(true);
				
			}else if(CNetWork.Instance.startslotitem==12){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Pogo").gameObject.SetActive(true);
				
			}else if(CNetWork.Instance.startslotitem==13){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Remote").gameObject.SetActive(true);
				
			}
			
			GameObject g=null;
			// Icon templates are named by their item number, so the number turns straight into the
			// child name.
			g=Instantiate(GameObject.Find("UI").transform.FindChild("Icons").FindChild(CNetWork.Instance.startslotitem.ToString()).gameObject)as GameObject;
			g.transform.parent=GameObject.Find("UI").transform;
			g.transform.localPosition=new Vector3(7,-5.4f,7);
			saveitem=new CItemControll(CNetWork.Instance.startslotitem,g);
			saveitem.body.SetActive(false);
			CNetWork.Instance.startslotitem=-1;
		}
		// Time scale is set to 1 every frame and only set to 0 below while the tutorial pause
		// holds.
		Time.timeScale=1.0f;
		if(!CReloadScripts.Instance.isendstage){
			// While alpha is positive the fade quad is drawn black at that alpha and alpha drops
			// 0.04 per frame; alpha 1 clears in 25 frames.
			if(alpha>0){
				fadematerial.color=new Color(0,0,0,alpha);
				alpha-=0.04f;
			}else{
				fadematerial.color=new Color(0,0,0,0);
			}
		}
		// CUVAni not done means the game is paused. Time stops only when the player is not
		// resetting and istutorialpause is even. A dragged item is released, except in tutorial
		// step 2, and generation is pushed 1800 ms ahead so no item appears right on resume.
		if(!CUVAni.Instance.isdone){
			ispause=true;
			
			if(!GameObject.Find("Player").GetComponent<CCharacterController>().reset)
				if(GameObject.Find("Player").GetComponent<CCharacterController>().istutorialpause%2==0){
					Time.timeScale=0;
				}
			if(ispick){
				spot.SetActive(false);
				
				if(pickobject!=null){
					pickobject.rigidbody.isKinematic=false;
					pickobject.rigidbody.useGravity=true;
				}
				if(GameObject.Find("Player").GetComponent<CCharacterController>().istutorialpause!=2){
					ispick=false;
					
					GetComponents<AudioSource>()[1].Play ();
					items.Add(pickobject);
					pickobject=null;
				}
			}
			genertaortimer=DateTime.Now.Ticks/10000+1800;
		}else{
			ispause=false;
		}
		// The pause button toggles CUVAni between pause and resume; the replay button sets the
		// player's reset flag.
		if(Input.GetButtonDown("Fire1")){
			
			ray=uicamera.camera.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast( ray, out hit )){
				if((hit.transform).name.Equals("pausebutton")){

					if(CUVAni.Instance.isdone){
						CUVAni.Instance.pause();

					}else{
						CUVAni.Instance.resume();
						
					}
					ispause=true;
				}
				if((hit.transform).name.Equals("replaybutton")){
					GameObject.Find("Player").GetComponent<CCharacterController>().reset=true;
				}
			}
		}
		// Tutorial step 2. One item 1 is put on the belt, and dropping its copy within 0.5 units
		// in x of an active trigger body ends the step. A drop anywhere else destroys the copy and
		// shows the belt icon again.
		if(GameObject.Find("Player").GetComponent<CCharacterController>().istutorialpause==2){
			if(conveyorbelt.Count<=0){
				GameObject	g=null;
				g=Instantiate(GameObject.Find("UI").transform.FindChild("Icons").FindChild("1").gameObject)as GameObject;
				g.transform.parent=GameObject.Find("UI").transform;
				g.transform.localPosition=new Vector3(0,-5.2f,-7);
				conveyorbelt.Add(new CItemControll(1,g));
				// Front-item highlight: the icon is scaled by 1.25, its first child is shown and
				// "Disable" is hidden. The check at the highlight step below relies on "Disable"
				// being active only on items not yet highlighted.
				conveyorbelt[0].body.transform.FindChild("Icon").localScale=new Vector3(conveyorbelt[0].body.transform.FindChild("Icon").localScale.x*1.25f,conveyorbelt[0].body.transform.FindChild("Icon").localScale.y*1.25f,1);
				conveyorbelt[0].body.transform.FindChild("Icon").GetChild(0).gameObject.SetActive(true);
				conveyorbelt[0].body.transform.FindChild("Disable").gameObject.SetActive(false);
			}
			if(Input.GetButtonDown("Fire1")){
				if(conveyorbelt.Count>0){
					ispick=true;
					framealpha=0;
					GetComponents<AudioSource>()[0].Play();
					spot.SetActive(true);
					conveyorbelt[0].body.transform.FindChild("Icon").gameObject.SetActive(false);
					conveyorbelt[0].body.transform.FindChild("body").gameObject.SetActive(true);
					
					pickobject=Instantiate(conveyorbelt[0].body.transform.FindChild("body").gameObject) as GameObject;
					pickobject.transform.position=new Vector3(GetWorldMousePosition().x,transform.position.y-13.2f,6);
					// Item 13 is turned 180 degrees about y when picked, on every pick path that
					// copies a belt item.
					if(conveyorbelt[0].index==13){
						pickobject.transform.Rotate(0,180,0);
					}
					prevx=GetWorldMousePosition().x;
				}
				
			}
			if(ispick){
				if(pickobject==null){
					ispick=false;
					GetComponents<AudioSource>()[1].Play();
					spot.SetActive(false);
					return;
				}
				
				pickobject.GetComponent<CDisplayguide>().pick();
				pickobject.transform.position=new Vector3(GetWorldMousePosition().x,pickobject.transform.position.y,pickobject.transform.position.z);
				spot.transform.position=new Vector3(GetWorldMousePosition().x,pickobject.transform.position.y-12,0);
				ray=uicamera.camera.ScreenPointToRay(Input.mousePosition);
				if(Input.GetButtonUp("Fire1")){
					
					spot.SetActive(false);
					ispick=false;
					foreach(CEventOBjectTrigger c in (FindObjectsOfType(typeof(CEventOBjectTrigger)) as CEventOBjectTrigger[])){
						// Once a trigger takes the item or the copy is destroyed, pickobject is
						// null and the remaining triggers are skipped.
						if(pickobject!=null&&c.transform.FindChild("body").gameObject.activeInHierarchy){
							if(Mathf.Abs(c.transform.position.x-pickobject.transform.position.x)<=0.5f){
								Destroy(c.gameObject);
								pickobject.rigidbody.isKinematic=false;
								pickobject.rigidbody.useGravity=true;
								GetComponents<AudioSource>()[1].Play();
								items.Add(pickobject);
								pickobject=null;
								
								ray=camera.ScreenPointToRay(Input.mousePosition);
								// Setting istutorialpause to 0 and isdone to true ends the
								// tutorial pause on the next frame.
								GameObject.Find("Player").GetComponent<CCharacterController>().istutorialpause=0;
								CUVAni.Instance.isdone=true;
								Destroy(conveyorbelt[0].body);
								conveyorbelt.Remove(conveyorbelt[0]);
							}else{
								Destroy(pickobject);
								pickobject=null;
								GetComponents<AudioSource>()[1].Play();
								conveyorbelt[0].body.transform.FindChild("Icon").gameObject.SetActive(true);
								conveyorbelt[0].body.transform.FindChild("body").gameObject.SetActive(false);
							}
						}
						
					}
				}
				
				
				
				prevx=GetWorldMousePosition().x;
				
			}
			
		}
		if(!ispause){
			
			// Vertical camera follow outside fever. The first matching case applies: fixed camera
			// height, flying offset, a snap when the gap passes playerdisty, or a queued glide for
			// a move of 1 unit or more.
			if(!GameObject.Find("Player").GetComponent<CCharacterController>().isfeaver){
				if(GameObject.Find("Player").GetComponent<CCharacterController>().isfixcamera){
					transform.position=new Vector3(transform.position.x,GameObject.Find("Player").GetComponent<CCharacterController>().fixcamy+CNetWork.Instance.camtoplayer,transform.position.z);
					prevy=GameObject.Find("Player").transform.position.y;
				}else if(GameObject.Find("Player").GetComponent<CCharacterController>().flystate>0){
					transform.position=new Vector3(transform.position.x,GameObject.Find("Player").transform.position.y+playerdisty-3,transform.position.z);
					prevy=GameObject.Find("Player").transform.position.y;
				}else if(Mathf.Abs(GameObject.Find("Player").transform.position.y-transform.position.y)>playerdisty){
					transform.position=new Vector3(transform.position.x,GameObject.Find("Player").transform.position.y+playerdisty,transform.position.z);
					prevy=GameObject.Find("Player").transform.position.y;
					cameradelayyime=DateTime.Now.Ticks/10000+6000;
				}else if(Mathf.Abs(GameObject.Find("Player").transform.position.y-prevy)>=1){
					movingtime.Add(DateTime.Now.Ticks/10000+1000);
					
					if(GameObject.Find("Player").transform.position.y>prevy){
						movingdir.Add(1);
					}else if(GameObject.Find("Player").transform.position.y<prevy){
						movingdir.Add(-1);
					}
					prevy=GameObject.Find("Player").transform.position.y;
				}
				// A fixed camera drops all queued glides, so none resume once the fix ends.
				if(GameObject.Find("Player").GetComponent<CCharacterController>().isfixcamera){
					movingtime.Clear();
					movingdir.Clear();
				}
				// Only the front glide moves the camera. An expired entry is removed on the frame
				// it is found, so the next one starts the frame after.
				if(movingtime.Count>0){
					if(movingtime[0]>DateTime.Now.Ticks/10000){
						if(movingdir[0]>0){
							transform.Translate(0,0.01f,0);
							// ItemCamera moves twice as far as this camera per glide step.
							GameObject.Find("ItemCamera").transform.Translate(0,0.02f,0);
							camy+=0.01f;
						}else{
							transform.Translate(0,-0.01f,0);
							GameObject.Find("ItemCamera").transform.Translate(0,-0.02f,0);
							camy-=0.01f;
						}
					}else{
						movingtime.Remove(movingtime[0]);	
						movingdir.Remove(movingdir[0]);
					}
				}
			}
			if(!GameObject.Find("Player").GetComponent<CCharacterController>().reset){
				addtime+=Time.deltaTime;
				// During fever, or while fever is pending, generation is pushed 1800 ms ahead and
				// no area is chosen.
				if(GameObject.Find("Player").GetComponent<CCharacterController>().isfeaver||GameObject.Find("Player").GetComponent<CCharacterController>().isreservefever){
					genertaortimer=DateTime.Now.Ticks/10000+1800;
				}
				gitemindex=-1;
				// Areas are the children "Area0" to "AreaN-1". Each box is centered on the child's
				// position using the unscaled BoxCollider2D size, and when boxes overlap the
				// highest index that holds the player wins.
				for(int a=0;a<generator.transform.childCount;a++){
					Vector2 areamin=new Vector2(generator.transform.FindChild("Area"+a).position.x-generator.transform.FindChild("Area"+a).GetComponent<BoxCollider2D>().size.x/2,generator.transform.FindChild("Area"+a).position.y-generator.transform.FindChild("Area"+a).GetComponent<BoxCollider2D>().size.y/2);
					Vector2 areamax=new Vector2(generator.transform.FindChild("Area"+a).position.x+generator.transform.FindChild("Area"+a).GetComponent<BoxCollider2D>().size.x/2,generator.transform.FindChild("Area"+a).position.y+generator.transform.FindChild("Area"+a).GetComponent<BoxCollider2D>().size.y/2);
					if(GameObject.Find("Player").transform.position.x>=areamin.x&&GameObject.Find("Player").transform.position.x<=areamax.x&&GameObject.Find("Player").transform.position.y>=areamin.y&&GameObject.Find("Player").transform.position.y<=areamax.y){
						gitemindex=a;
					}
				}
				if(GameObject.Find("Player").GetComponent<CCharacterController>().isfeaver||GameObject.Find("Player").GetComponent<CCharacterController>().isreservefever){
					gitemindex=-1;
				}
				bool dora=true;
				if(gitemindex>=0){
					
					Vector2 areamin=new Vector2(generator.transform.FindChild("Area"+gitemindex).position.x-generator.transform.FindChild("Area"+gitemindex).GetComponent<BoxCollider2D>().size.x/2,generator.transform.FindChild("Area"+gitemindex).position.y-generator.transform.FindChild("Area"+gitemindex).GetComponent<BoxCollider2D>().size.y/2);
					Vector2 areamax=new Vector2(generator.transform.FindChild("Area"+gitemindex).position.x+generator.transform.FindChild("Area"+gitemindex).GetComponent<BoxCollider2D>().size.x/2,generator.transform.FindChild("Area"+gitemindex).position.y+generator.transform.FindChild("Area"+gitemindex).GetComponent<BoxCollider2D>().size.y/2);
					if(areamin.x>GameObject.Find("Player").transform.position.x)
						gitemindex+=1;
					if(GameObject.Find("Player").transform.position.x>=areamin.x&&GameObject.Find("Player").transform.position.x<=areamax.x&&GameObject.Find("Player").transform.position.y>=areamin.y&&GameObject.Find("Player").transform.position.y<=areamax.y){
						// An empty belt makes the generation condition true at once.
						if(conveyorbelt.Count<=0){
							genertaortimer=0;
						}
						if(DateTime.Now.Ticks/10000>genertaortimer-generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().generateTime*1000){
							
							// Scripted items: the front string of the area's items list names an
							// icon template. A nonempty entry is used and removed, the shown next
							// item moves onto the belt, and the following entry, if any, becomes
							// the new next item. A zero-length entry is only removed.
							if(generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items.Count>0){
								if(generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items[0].Length>0){
									if(waitnextitem==null){
										GameObject g=null;
										g=Instantiate(GameObject.Find("UI").transform.FindChild("Icons").FindChild(generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items[0]).gameObject)as GameObject;
										g.transform.parent=GameObject.Find("UI").transform;
										g.transform.localPosition=new Vector3(7,-5.4f,7);
										waitnextitem=new CItemControll(int.Parse(GameObject.Find("UI").transform.FindChild("Icons").FindChild(generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items[0]).gameObject.name),g);
										generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items.Remove(generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items[0]);
									}
									waitnextitem.body.transform.localPosition=new Vector3(5,-5.4f,9);
									conveyorbelt.Add(new CItemControll(waitnextitem.index,waitnextitem.body));
									waitnextitem=null;
									if(generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items.Count>0){
										GameObject	g=null;
										g=Instantiate(GameObject.Find("UI").transform.FindChild("Icons").FindChild(generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items[0]).gameObject)as GameObject;
										g.transform.parent=GameObject.Find("UI").transform;
										g.transform.localPosition=new Vector3(7,-5.4f,9);
										waitnextitem=new CItemControll(int.Parse(GameObject.Find("UI").transform.FindChild("Icons").FindChild(generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items[0]).gameObject.name),g);
										generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items.Remove(generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items[0]);
										
									}
								}else{
									generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items.Remove(generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().items[0]);
								}
							}else{
								// With all weights 0, Random.Range(0,0) returns 0, no index
								// matches and no item is added.
								int totalchance=0;
								int roll;
								// This is a weighted random pick. For weights 3 and 5 the total is
								// 8 and the roll is 0 to 7. A roll of 0 to 2 picks index 0 and 3
								// to 7 picks index 1.
								for(int x=0;x<generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().chanceoffset.Count;x++){
									totalchance+=generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().chanceoffset[x];
								}
								roll=UnityEngine.Random.Range(0,totalchance);
								totalchance=0;
								GameObject g=null;
								for(int x=0;x<generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().chanceoffset.Count;x++){
									
									if(roll>=totalchance&&roll<totalchance+generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().chanceoffset[x]){
										nextitem=x;
										// An existing next item is pushed with its own index, so
										// the rolled x only decides the new next item. When none
										// is waiting, x is both pushed and shown.
										if(waitnextitem==null){
											GameObject	gs=null;
											gs=Instantiate(generateitem[x])as GameObject;
											gs.transform.parent=GameObject.Find("UI").transform;
											gs.transform.localPosition=new Vector3(7,-5.4f,9);
											waitnextitem=new CItemControll(x,gs);
										}
										waitnextitem.body.transform.localPosition=new Vector3(5,-5.4f,9);
										conveyorbelt.Add(new CItemControll(waitnextitem.index,waitnextitem.body));
										waitnextitem=null;
										g=Instantiate(generateitem[x])as GameObject;
										g.transform.parent=GameObject.Find("UI").transform;
										g.transform.localPosition=new Vector3(7,-5.4f,9);
										waitnextitem=new CItemControll(x,g);
										
									}
									totalchance+=generator.transform.FindChild("Area"+gitemindex).GetComponent<CItemGenArea>().chanceoffset[x];
								}
							}
							// Any generation, scripted or weighted, restarts the 1800 ms window
							// and flips itemside.
							genertaortimer=DateTime.Now.Ticks/10000+1800;
							addtime=0;
							dora=false;
							
							itemside*=-1;
						}
					}
				}else{
					// Leaving every area discards the shown next item, so a new area starts fresh.
					if(waitnextitem!=null){
						Destroy(waitnextitem.body);
						waitnextitem=null;
					}
				}
				if(conveyorbelt.Count>0){
					
					
					// framealpha cycles upward by 0.04 per frame and wraps to 0 after passing 10.
					framealpha+=0.04f;
					if(framealpha>10)
						framealpha=0;
					if(conveyorbelt[0].body.transform.FindChild("Disable").gameObject.activeInHierarchy){
						conveyorbelt[0].body.transform.FindChild("Icon").localScale=new Vector3(conveyorbelt[0].body.transform.FindChild("Icon").localScale.x*1.25f,conveyorbelt[0].body.transform.FindChild("Icon").localScale.y*1.25f,1);
						conveyorbelt[0].body.transform.FindChild("Icon").GetChild(0).gameObject.SetActive(true);
						conveyorbelt[0].body.transform.FindChild("Disable").gameObject.SetActive(false);
					}
					// Fever destroys the dragged copy and every belt item.
					if(GameObject.Find("Player").GetComponent<CCharacterController>().isfeaver||GameObject.Find("Player").GetComponent<CCharacterController>().isreservefever){
						if(ispick){
							Destroy(pickobject);
							pickobject=null;
							ispick=false;
							spot.SetActive(false);
							GetComponents<AudioSource>()[1].Play();
						}
						for(int a=0;a<conveyorbelt.Count;a++){
							Destroy (conveyorbelt[a].body);
						}
						conveyorbelt.Clear();
					}
					
				}
				// Belt motion. At level 0 the step is the wall-clock ms since the last frame ×
				// 0.003 × itemspeed, e.g. 16 ms gives 0.048 units. Levels 1 and 2 move a fixed
				// 0.125 or 0.15 per frame; other levels do not move.
				for(int a=0;a<conveyorbelt.Count;a++){
					if(CLevelScripts.Instance.level==0)
						conveyorbelt[a].body.transform.position+=Vector3.right*(float)(DateTime.Now.Ticks/10000-movetimer)*0.003f*itemspeed;
					else if(CLevelScripts.Instance.level==1)
						conveyorbelt[a].body.transform.position+=Vector3.right*0.125f;
					else if(CLevelScripts.Instance.level==2)
						conveyorbelt[a].body.transform.position+=Vector3.right*0.15f;
					
					// Items whose local z falls below 13 are pushed back to 13.7.
					if(conveyorbelt[a].body.transform.localPosition.z<13){
						conveyorbelt[a].body.transform.localPosition=new Vector3(conveyorbelt[a].body.transform.localPosition.x,conveyorbelt[a].body.transform.localPosition.y,13.7f);
					}
					// An item is removed once its local x plus its icon collider width times its x
					// scale is at or below -7.4. a-- keeps the loop on the item that moved into
					// this index, and the new front gets its highlight child.
					if(conveyorbelt[a].body.transform.localPosition.x+conveyorbelt[a].body.transform.FindChild("Icon").GetComponent<BoxCollider2D>().size.x*conveyorbelt[a].body.transform.FindChild("Icon").localScale.x<=-7.4f){
						Destroy (conveyorbelt[a].body);
						conveyorbelt.Remove(conveyorbelt[a]);	
						if(conveyorbelt.Count>0){
							conveyorbelt[0].body.transform.FindChild("Icon").GetChild(0).gameObject.SetActive(true);
						}
						a--;
						
					}
				}
				// The camera x is kept 6 units behind the player on the side opposite gamedir,
				// unless centercamera is set.
				if(GameObject.Find("Player").transform.position.x-Camera.main.transform.position.x<=6&&GameObject.Find("Player").GetComponent<CCharacterController>().gamedir>0){
					if(!GameObject.Find("Player").GetComponent<CCharacterController>().centercamera)
						transform.position=new Vector3(GameObject.Find("Player").transform.position.x-6,transform.position.y,transform.position.z);
				}else if(GameObject.Find("Player").transform.position.x-Camera.main.transform.position.x>-6&&GameObject.Find("Player").GetComponent<CCharacterController>().gamedir<0){
					if(!GameObject.Find("Player").GetComponent<CCharacterController>().centercamera)
						transform.position=new Vector3(GameObject.Find("Player").transform.position.x+6,transform.position.y,transform.position.z);
				}
				// In fever the camera centers on the player's x and jumps to player y +
				// playerdisty - 2 only when the player moved more than 0.15 vertically since the
				// previous frame.
				if(GameObject.Find("Player").GetComponent<CCharacterController>().isfeaver){
					if(Mathf.Abs(prevplayerpos-GameObject.Find("Player").transform.position.y)>0.15f){
						
						camera.transform.position=new Vector3(GameObject.Find("Player").transform.position.x,GameObject.Find("Player").transform.position.y+playerdisty-2,transform.position.z);
						
					}else{
						camera.transform.position=new Vector3(GameObject.Find("Player").transform.position.x,transform.position.y,transform.position.z);
					}
					prevplayerpos=GameObject.Find("Player").transform.position.y;
				}else if(GameObject.Find("Player").GetComponent<CCharacterController>().centercamera){
					Vector3 centertarget=new Vector3(GameObject.Find("Player").transform.position.x,GameObject.Find("Player").GetComponent<CCharacterController>().fixcamy+CNetWork.Instance.camtoplayer,transform.position.z);
					if(Vector3.Distance(centertarget,transform.position)>1){
						centerdir=centertarget-transform.position;
						centerdir.Normalize();
						centerdir.z=0;
						camera.transform.position+=centerdir*0.3f;
					}else{
						camera.transform.position=centertarget;
					}
					
					prevplayerpos=GameObject.Find("Player").transform.position.y;
				}else{
					if(GameObject.Find("Player").GetComponent<CCharacterController>().nonechecktime>DateTime.Now.Ticks/10000){
						camera.transform.position=new Vector3(GameObject.Find("Player").transform.position.x,transform.position.y,transform.position.z);
					}
				}
				// Click handling. A world raycast first checks for "FlyingPet", which blocks slot
				// and belt picks. The UI raycast then decides: with a slot item, "slotarea" drags
				// it out; without one, "slotarea" stores the front belt item and "first" picks the
				// front item; otherwise any click picks the front item and counts toward the lock.
				if(Input.GetButtonDown("Fire1")){
					ray=camera.ScreenPointToRay(Input.mousePosition);
					bool flypet=false;
					RaycastHit chit;
					if(Physics.Raycast( ray, out chit )){
						if((chit.transform).name.Equals("FlyingPet")){
							flypet=true;
						}
					}
					
					ray=uicamera.camera.ScreenPointToRay(Input.mousePosition);
					if(saveitem!=null&&Physics.Raycast( ray, out hit )&&!flypet){
						
						if((hit.transform).name.Equals("slotarea")){
							ispick=true;
							GetComponents<AudioSource>()[0].Play ();
							spot.SetActive(true);
							saveitem.body.transform.FindChild("Icon").gameObject.SetActive(false);
							saveitem.body.transform.FindChild("body").gameObject.SetActive(true);
							
							pickobject=Instantiate(saveitem.body.transform.FindChild("body").gameObject) as GameObject;
							pickobject.transform.position=new Vector3(GetWorldMousePosition().x,transform.position.y-13.2f,6);
							
							// The dragged copy was cloned from the slot body, so the slot body can
							// be destroyed, and the quick UI returns to empty with every icon
							// hidden.
							Destroy(saveitem.body);
							saveitem=null;
							GameObject.Find("UI").transform.FindChild("quick").FindChild("fill").gameObject.SetActive(false);
							GameObject.Find("UI").transform.FindChild("quick").FindChild("empty").gameObject.SetActive(true);
							for(int ax=0;ax<GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").childCount;ax++){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").GetChild(ax).gameObject.SetActive(false);
							}
							prevx=GetWorldMousePosition().x;
							
							
						}
					}else if(saveitem==null&&Physics.Raycast( ray, out hit )&&!GameObject.Find("Player").GetComponent<CCharacterController>().isfeaver&&conveyorbelt.Count>0&&tdelay<=0){
						if((hit.transform).name.Equals("slotarea")){
							GameObject.Find("UI").transform.FindChild("quick").FindChild("fill").gameObject.SetActive(true);
							GameObject.Find("UI").transform.FindChild("quick").FindChild("empty").gameObject.SetActive(false);
							ispick=false;
							framealpha=0;
							GetComponents<AudioSource>()[1].Play();
							spot.SetActive(false);
							if(!CNetWork.Instance.isunlimitslot()){

							}
							// All quick icons are hidden first so that only the stored item's icon
							// is shown.
							for(int ax=0;ax<GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").childCount;ax++){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").GetChild(ax).gameObject.SetActive(false);
							}
							if(conveyorbelt[0].index==0){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelBox").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==1){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelPlate4").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==2){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelPlate3").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==3){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelPlate2").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==4){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelPlate1").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==5){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Coke").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==6){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("ice").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==7){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Boost").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==8){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Balloon").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==9){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Prop_Booster").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==10){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("JetPack").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==11){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SpringJump").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==12){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Pogo").gameObject.SetActive(true);
							}else if(conveyorbelt[0].index==13){
								GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Remote").gameObject.SetActive(true);
							}
							// The belt entry object itself moves into the slot and is hidden, not
							// destroyed, so quickslot pulls reuse it.
							saveitem=conveyorbelt[0];
							saveitem.body.SetActive(false);
							conveyorbelt.Remove(conveyorbelt[0]);
							
						}else if((hit.transform).name.Equals("first")){
							ray=camera.ScreenPointToRay(Input.mousePosition);
							if(conveyorbelt.Count>0){
								// Picks through "first" honor delaytimer but do not add to
								// usecount.
								if(DateTime.Now.Ticks/10000>delaytimer){
									ispick=true;
									framealpha=0;
									GetComponents<AudioSource>()[0].Play ();
									spot.SetActive(true);
									conveyorbelt[0].body.transform.FindChild("Icon").gameObject.SetActive(false);
									conveyorbelt[0].body.transform.FindChild("body").gameObject.SetActive(true);
									pickobject=Instantiate(conveyorbelt[0].body.transform.FindChild("body").gameObject) as GameObject;
									pickobject.transform.position=new Vector3(GetWorldMousePosition().x,transform.position.y-13.2f,6);
									if(conveyorbelt[0].index==13){
										pickobject.transform.Rotate(0,180,0);
									}
									Destroy (conveyorbelt[0].body);
									conveyorbelt.Remove(conveyorbelt[0]);
									if(conveyorbelt.Count>0){
										conveyorbelt[0].body.transform.FindChild("Icon").GetChild(0).gameObject.SetActive(true);
									}
									prevx=GetWorldMousePosition().x;
									
									
								}
							}
						}
					}else{
						
						ray=camera.ScreenPointToRay(Input.mousePosition);
						if(conveyorbelt.Count>0&&!flypet&&tdelay<=0){
							// pickobject must be null so a new pick cannot replace a copy still
							// held.
							if(DateTime.Now.Ticks/10000>delaytimer&&pickobject==null){
								ispick=true;
								framealpha=0;
								GetComponents<AudioSource>()[0].Play ();
								spot.SetActive(true);
								
								conveyorbelt[0].body.transform.FindChild("Icon").gameObject.SetActive(false);
								conveyorbelt[0].body.transform.FindChild("body").gameObject.SetActive(true);
								pickobject=Instantiate(conveyorbelt[0].body.transform.FindChild("body").gameObject) as GameObject;
								if(conveyorbelt[0].index==13){
									pickobject.transform.Rotate(0,180,0);
								}
								Destroy (conveyorbelt[0].body);
								conveyorbelt.Remove(conveyorbelt[0]);
								if(conveyorbelt.Count>0){
									conveyorbelt[0].body.transform.FindChild("Icon").GetChild(0).gameObject.SetActive(true);
								}
								prevx=GetWorldMousePosition().x;
								usecount++;
								// After uselimit+1 belt picks (11, or 21 with the boost), picks lock
								// for 2000 ms and the lock display is shown.
								if(usecount>uselimit){
									usecount=0;
									tdelay=2000;
									lockcontrol.Active();
								}
							}
						}
					}
				}
				// While dragging, the copy is held dropdistance above the player at the pointer's
				// x, and the spot sits 12 units below it. Releasing the button hands the copy to
				// physics.
				if(ispick){
					if(pickobject!=null	){
						pickobject.GetComponent<CDisplayguide>().pick();
						pickobject.transform.position=new Vector3(GetWorldMousePosition().x,GameObject.Find("Player").transform.position.y+dropdistance,6);
						spot.transform.position=new Vector3(GetWorldMousePosition().x,pickobject.transform.position.y-12,0);
						ray=uicamera.camera.ScreenPointToRay(Input.mousePosition);
						if(Input.GetButtonUp("Fire1")){
							spot.SetActive(false);
							pickobject.rigidbody.isKinematic=false;
							pickobject.rigidbody.useGravity=true;
							ispick=false;
							GetComponents<AudioSource>()[1].Play();
							
							items.Add(pickobject);
							pickobject=null;
							ray=camera.ScreenPointToRay(Input.mousePosition);
						}
						prevx=GetWorldMousePosition().x;
					}
					
				}else{
					// If the pick flag was cleared elsewhere (button release, delaypick) while a
					// copy is still held, the copy is dropped here.
					if(pickobject!=null){
						spot.SetActive(false);
						pickobject.rigidbody.isKinematic=false;
						pickobject.rigidbody.useGravity=true;
						GetComponents<AudioSource>()[1].Play();
						items.Add(pickobject);
						pickobject=null;
					}
				}
				// Falling off clears the belt and places this camera and ItemCamera at a fixed
				// offset from the player; prevy is reset so no glide is queued from the fall.
				if(GameObject.Find("Player").GetComponent<CCharacterController>().isfalloff){
					for(int a=0;a<conveyorbelt.Count;a++){
						
						Destroy (conveyorbelt[a].body);
					}
					conveyorbelt.Clear();
					transform.position=new Vector3(GameObject.Find("Player").transform.position.x+10,GameObject.Find("Player").transform.position.y+19.3562f,62.53194f);
					GameObject.Find("ItemCamera").transform.position=new Vector3(GameObject.Find("Player").transform.position.x+10,GameObject.Find("Player").transform.position.y+19.3562f,62.53194f);
					timertime=DateTime.Now.Ticks/10000-2000;
					prevy=GameObject.Find("Player").transform.position.y;
				}
			}
			
			// movetimer still holds the previous frame's stamp here, so the difference is this
			// frame's duration; 2000 ms runs out after about 125 frames of 16 ms. At 0 or below
			// the lock display is hidden.
			if(tdelay>0){
				tdelay-=DateTime.Now.Ticks/10000-(long)movetimer;
				
			}else{
				if(lockcontrol.isActive())
					lockcontrol.DeActive();
			}
			
		}
		// Release always clears the pick flag, even while paused, so a drag never outlives the
		// button.
		if(Input.GetButtonUp("Fire1")){
			ispick=false;
		}
		
		// This must stay last: belt speed and the lock countdown both measure from this stamp.
		movetimer=DateTime.Now.Ticks/10000;
		
	}
	/// <summary>
	/// Runs after Update, so the next item's visibility follows the fever state set in this frame.
	/// </summary>
	void LateUpdate(){
		if(GameObject.Find("Player").GetComponent<CCharacterController>().isfeaver){
			if(waitnextitem!=null){
				waitnextitem.body.SetActive(false);
			}
		}else{
			if(waitnextitem!=null){
				waitnextitem.body.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Lets other components start a drag. g's sphere colliders are enabled before cloning so the
	/// held copy has them enabled too.
	/// </summary>
	public void pickedobject(GameObject g){
		ispick=true;
		
		GetComponents<AudioSource>()[0].Play ();
		spot.SetActive(true);
		foreach(SphereCollider s in g.GetComponents<SphereCollider>()){
			s.enabled=true;
		}
		
		pickobject=Instantiate(g) as GameObject;
		pickobject.transform.position=new Vector3(GetWorldMousePosition().x,transform.position.y-13.2f,6);
		
	}
	public void setDropDistance(float f){
		dropdistance=f;
	}
	/// <summary>
	/// Destroys every belt body and empties the list; the shown next item and quick slot are kept.
	/// </summary>
	public void clearconveyorbelt(){
		for(int a=0;a<conveyorbelt.Count;a++){
			
			Destroy (conveyorbelt[a].body);
		}
		conveyorbelt.Clear();
	}
	/// <summary>
	/// Destroys the stored slot item only; the quick UI icons are not changed here.
	/// </summary>
	public void clearqucik(){
		if(saveitem!=null){
			
			Destroy (saveitem.body);
			saveitem=null;
		}
	}
	/// <summary>
	/// Replaces the quick-slot item with item i: any old item is destroyed, the matching icon is
	/// shown, and a hidden copy of template i is stored. Values outside 0 to 13 show no icon, and
	/// the template lookup by name then finds nothing.
	/// </summary>
	public void quickslotitem(int i){
		if(saveitem!=null){
			
			Destroy (saveitem.body);
			saveitem=null;
		}
		GetComponents<AudioSource>()[1].Play();
		spot.SetActive(false);
		GameObject.Find("UI").GetComponents<AudioSource>()[2].Play();
		
			if(i==0){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelBox").gameObject.SetActive(true);
			}else if(i==1){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelPlate4").gameObject.SetActive(true);
			}else if(i==2){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelPlate3").gameObject.SetActive(true);
			}else if(i==3){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelPlate2").gameObject.SetActive(true);
			}else if(i==4){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SteelPlate1").gameObject.SetActive(true);
			}else if(i==5){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Coke").gameObject.SetActive(true);
			}else if(i==6){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("ice").gameObject.SetActive(true);
			}else if(i==7){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Boost").gameObject.SetActive(true);
			}else if(i==8){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Balloon").gameObject.SetActive(true);
			}else if(i==9){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Prop_Booster").gameObject.SetActive(true);
			}else if(i==10){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("JetPack").gameObject.SetActive(true);
			}else if(i==11){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("SpringJump").gameObject.SetActive(true);
			}else if(i==12){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Pogo").gameObject.SetActive(true);
			}else if(i==13){
				GameObject.Find("UI").transform.FindChild("quick").FindChild("Icon").FindChild("Remote").gameObject.SetActive(true);
			}
			GameObject g=null;
			g=Instantiate(GameObject.Find("UI").transform.FindChild("Icons").FindChild(i.ToString()).gameObject)as GameObject;
			g.transform.parent=GameObject.Find("UI").transform;
			g.transform.localPosition=new Vector3(0,-5.2f,-7);
			saveitem=new CItemControll(i,g);
			saveitem.body.SetActive(false);
			
	
	
	}
	/// <summary>
	/// Blocks belt picks for 100 ms and clears the pick flag; a held copy is then dropped by the
	/// non-picking branch of Update.
	/// </summary>
	public void delaypick(){
		delaytimer=DateTime.Now.Ticks/10000+100;
		ispick=false;
		GetComponents<AudioSource>()[1].Play();
	}
	public CItemControll getquickitem(){
		return saveitem;
	}
	/// <summary>
	/// Releases the held copy like a normal drop; does nothing when no pick is active.
	/// </summary>
	public void disbalePick(){
		if(ispick){
			spot.SetActive(false);
			pickobject.rigidbody.isKinematic=false;
			pickobject.rigidbody.useGravity=true;
			ispick=false;
			GetComponents<AudioSource>()[1].Play();
			items.Add(pickobject);
			pickobject=null;
		}
	}
	/// <summary>
	/// Converts screen point v at depth 60 with this camera and places g at that x, at the same
	/// height as picked copies (camera y - 13.2, z 6).
	/// </summary>
	public void activetutorialpoint(Vector3 v,GameObject g){
		spot.SetActive(true);
		Vector3 pos=camera.ScreenToWorldPoint(new Vector3(v.x, v.y, 60));
		g.transform.position=new Vector3(pos.x,transform.position.y-13.2f,6);
		g.SetActive(true);
		
	}
	public void deactivetutorialpoint(){
		spot.SetActive(false);
		
	}
	/// <summary>
	/// z is forced to 6, the plane picked items are placed on, before storing and saving the point.
	/// </summary>
	public void savepoint(Vector3 v){
		v.z=6;
		spoint=v;
		CReloadScripts.Instance.save(v);
	}
	/// <summary>
	/// The first touch takes precedence over the mouse position.
	/// </summary>
	public Vector3 GetMousePosition(){
		if(Input.touchCount>0){
			return Input.GetTouch(0).position;
		}
		return Input.mousePosition;
	}
	/// <summary>
	/// Depth 60 places the point on the plane the callers use; they read only its x.
	/// </summary>
	public Vector3 GetWorldMousePosition(){
		return camera.ScreenToWorldPoint(new Vector3( GetMousePosition().x, GetMousePosition().y, 60));
		
	}
}
