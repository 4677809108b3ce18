/*
 * Shows how many of one boost item, chosen by index, the player still holds, on this object's
 * TextMesh, and lets a click-and-release on it spend one. Each frame Update copies the count from
 * CNetWork.Instance into rq. For the five boost items it also swaps sibling buttons named
 * itemN_button1/2/3 once that count reaches zero. A press is tracked through a raycast from the
 * Uicam camera. On release it lowers the local count and, when connected, the shared count, marks
 * the item in pusseboost and sends a useboostitem request; PetBot and StartSlot may also draw a
 * random item for a roulette icon. check() reactivates the button group when the shared count has
 * moved away from rq.
 */
using UnityEngine;

public class CResidual : MonoBehaviour {
	/// <summary>
	/// Compared by exact string to LuckyBox, PetBot, StartSlot, FastBelt, ItemUp or ContinueCoupon;
	/// any other value skips the count sync and leaves rq at 0.
	/// </summary>
	public string index;
	/// <summary>
	/// Local copy of the remaining count; Start draws it before any sync, so the first frame shows
	/// 0 until Update reads the shared value.
	/// </summary>
	int rq;
	Vector3 scale;
	/// <summary>
	/// Press feedback size, 1.2 times the scale captured in Start, e.g. (1,1,1) becomes
	/// (1.2,1.2,1.2).
	/// </summary>
	Vector3 upscale;
	Ray ray;
	RaycastHit hit;
	/// <summary>
	/// True from a press on this counter until the pointer leaves it or the button is released.
	/// </summary>
	bool ispick;
	bool issetting;
	// Use this for initialization
	void Start () {
		this.GetComponent<TextMesh>().text = rq.ToString();
		scale = this.transform.localScale;
		upscale = scale * 1.2f;
	}
	
	// Update is called once per frame
	void Update () {
		// Adds this counter to CNetWork's residuals list once, and only in scenes whose build
		// index is above 1; issetting stops a re-add every frame.
		if(Application.loadedLevel > 1 && !issetting){
			CNetWork.Instance.residuals.Add (this);
			issetting = true;
		}

		if(index.Equals("LuckyBox")){
			// The shared value is copied only when it differs, so the TextMesh string is rebuilt
			// only on change.
			if(rq != CNetWork.Instance.pboost.luckybox){
				rq = CNetWork.Instance.pboost.luckybox;
				this.GetComponent<TextMesh>().text = rq.ToString();
			}
			// At zero or below, the usable button is hidden, the third-state sibling shown and
			// this counter deactivated, which also stops its Update until check() turns it back
			// on.
			if(rq <= 0){
				this.transform.parent.FindChild("item1_button1").gameObject.SetActive(false);
				this.transform.parent.FindChild("item1_button3").gameObject.SetActive(true);
				this.gameObject.SetActive(false);
			}
		}else if(index.Equals("PetBot")){
			if(rq != CNetWork.Instance.pboost.petbot){
				rq = CNetWork.Instance.pboost.petbot;
				this.GetComponent<TextMesh>().text = rq.ToString();
			}
			if(rq <= 0){
				this.transform.parent.FindChild("item2_button1").gameObject.SetActive(false);
				this.transform.parent.FindChild("item2_button3").gameObject.SetActive(true);
				this.gameObject.SetActive(false);
			}
		}else if(index.Equals("StartSlot")){
			if(rq != CNetWork.Instance.pboost.startslot){
				rq = CNetWork.Instance.pboost.startslot;
				this.GetComponent<TextMesh>().text = rq.ToString();
			}
			if(rq <= 0){
				this.transform.parent.FindChild("item3_button1").gameObject.SetActive(false);
				this.transform.parent.FindChild("item3_button3").gameObject.SetActive(true);
				this.gameObject.SetActive(false);
			}
		}else if(index.Equals("FastBelt")){
			if(rq != CNetWork.Instance.pboost.fastbelt){
				rq = CNetWork.Instance.pboost.fastbelt;
				this.GetComponent<TextMesh>().text = rq.ToString();
				// Only FastBelt hides item4_button3 again when its count comes back above zero.
				if(rq > 0){
					this.transform.parent.FindChild("item4_button3").gameObject.SetActive(false);
				}
			}
			if(rq <= 0){
				this.transform.parent.FindChild("item4_button1").gameObject.SetActive(false);
				this.transform.parent.FindChild("item4_button3").gameObject.SetActive(true);
				this.gameObject.SetActive(false);
			}
		}else if(index.Equals("ItemUp")){
			if(rq != CNetWork.Instance.pboost.itemup){
				rq = CNetWork.Instance.pboost.itemup;
				this.GetComponent<TextMesh>().text = rq.ToString();
			}
			if(rq <= 0){
				this.transform.parent.FindChild("item5_button1").gameObject.SetActive(false);
				this.transform.parent.FindChild("item5_button3").gameObject.SetActive(true);
				this.gameObject.SetActive(false);
			}
		}else if(index.Equals("ContinueCoupon")){
			// ContinueCoupon reads a separate field on CNetWork and never hides any button at
			// zero.
			if(rq != CNetWork.Instance.continuecupon){
				rq = CNetWork.Instance.continuecupon;
				this.GetComponent<TextMesh>().text = rq.ToString();
			}
		}

		// A press starts a pick only if the Uicam ray hits a CResidual with the same index, so
		// counters for other items and plain colliders are ignored.
		if(Input.GetButtonDown("Fire1")){
			ray = GameObject.Find ("Uicam").camera.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit)){
				if(hit.transform.GetComponent<CResidual>() != null && hit.transform.GetComponent<CResidual>().index.Equals(index)){
					transform.localScale = upscale;
					ispick = true;
				}
			}
		}	
		// While picked, the pick is dropped and the scale restored as soon as the ray hits an
		// object with another name or nothing at all; later frames then skip this block, so a
		// release after the pointer has left spends nothing.
		if(ispick){
			ray = GameObject.Find ("Uicam").camera.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit)){
				if(!hit.transform.name.Equals(this.name)){
					transform.localScale = scale;
					ispick = false;
				}
			}else{
				transform.localScale = scale;
				ispick = false;
			}

			if(Input.GetButtonUp("Fire1")){
				// rq is lowered and redrawn whether or not CNetWork reports a connection; the
				// shared count, button swap and server request follow only when connected.
				if(rq > 0){
					rq = rq - 1;
					this.GetComponent<TextMesh>().text = rq.ToString();

					if(CNetWork.Instance.isConnect()){
						if(index.Equals("LuckyBox")){
							// The shared count is lowered too, so the sync at the top of Update
							// agrees with rq; button1 gives way to button2 and pusseboost marks
							// the item as used before the request goes out.
							CNetWork.Instance.pboost.luckybox--;

							this.transform.parent.FindChild("item1_button1").gameObject.SetActive(false);
							this.transform.parent.FindChild("item1_button2").gameObject.SetActive(true);
							CNetWork.Instance.pusseboost.luckybox = true;
							CNetWork.Instance.send("req : useboostitem : lb");
							this.gameObject.SetActive(false);
							// In scenes above build index 1, the mainbutton under both c_result
							// and result at the scene root is hidden, so both must exist there.
							if(Application.loadedLevel > 1){
								transform.root.FindChild("c_result").FindChild("mainbutton").gameObject.SetActive(false);
								transform.root.FindChild("result").FindChild("mainbutton").gameObject.SetActive(false);
							}
						}else if(index.Equals("PetBot")){
							CNetWork.Instance.pboost.petbot--;
							// A draw happens only while boostingitem is still negative, so a later
							// PetBot use keeps the earlier pick. Random.Range(0,100) with ints
							// returns 0 to 99; items 0, 1 and 2 get 12, 14 and 14 percent, and
							// items 5 to 9 get 12 percent each; 3 and 4 are never drawn. For
							// example, ran 45 falls in 40..51 and yields 5.
							if(CNetWork.Instance.boostingitem < 0){
								int ran = Random.Range(0,100);
								int itemnum = 0;
								if(ran < 12){ //코인박스
									itemnum = 0;
								}else if(ran >= 12 && ran < 26){ //행운의 상자
									itemnum = 1;
								}else if(ran >= 26 && ran < 40){ //펫봇
									itemnum = 2;
								}else if(ran >= 40 && ran < 52){ //속도증가
									itemnum = 5;
								}else if(ran >= 52 && ran < 64){ //부스트 시간증가
									itemnum = 6;
								}else if(ran >= 64 && ran < 76){ //파워 아이템
									itemnum = 7;
								}else if(ran >= 76 && ran < 88){ //자석 아이템
									itemnum = 8;
								}else{ //방황봇
									itemnum = 9;
								}
								// The drawn number is stored in CNetWork and passed to the
								// CItemRoulette on the grandparent's Icon child.
								CNetWork.Instance.boostingitem = itemnum;
								this.transform.parent.parent.FindChild("Icon").GetComponent<CItemRoulette>().setRoulette(itemnum);
								this.transform.parent.FindChild("item2_button2").gameObject.SetActive(true);

								if(Application.loadedLevel > 1){
									transform.root.FindChild("c_result").FindChild("mainbutton").gameObject.SetActive(false);
									transform.root.FindChild("result").FindChild("mainbutton").gameObject.SetActive(false);
								}
								this.gameObject.SetActive(false);
							}
							CNetWork.Instance.pusseboost.petbot = true;
							CNetWork.Instance.send("req : useboostitem : pb");
							this.gameObject.SetActive(false);
						}else if(index.Equals("StartSlot")){
							CNetWork.Instance.pboost.startslot--;
							// Same bands as the PetBot draw, stored in startslotitem instead, and
							// it too runs only while that value is negative.
							if(CNetWork.Instance.startslotitem < 0){
								int ran = Random.Range(0,100);
								int itemnum = 0;
								if(ran < 12){ //코인박스
									itemnum = 0;
								}else if(ran >= 12 && ran < 26){ //행운의 상자
									itemnum = 1;
								}else if(ran >= 26 && ran < 40){ //펫봇
									itemnum = 2;
								}else if(ran >= 40 && ran < 52){ //속도증가
									itemnum = 5;
								}else if(ran >= 52 && ran < 64){ //부스트 시간증가
									itemnum = 6;
								}else if(ran >= 64 && ran < 76){ //파워 아이템
									itemnum = 7;
								}else if(ran >= 76 && ran < 88){ //자석 아이템
									itemnum = 8;
								}else{ //방황봇
									itemnum = 9;
								}
								CNetWork.Instance.startslotitem = itemnum;
								this.transform.parent.parent.FindChild("Icon").GetComponent<CItemRoulette>().setRoulette(itemnum);
								this.transform.parent.FindChild("item3_button2").gameObject.SetActive(true);
								
								if(Application.loadedLevel > 1){
									transform.root.FindChild("c_result").FindChild("mainbutton").gameObject.SetActive(false);
									transform.root.FindChild("result").FindChild("mainbutton").gameObject.SetActive(false);
								}
								this.gameObject.SetActive(false);
							}
							CNetWork.Instance.pusseboost.startslot = true;
							CNetWork.Instance.send("req : useboostitem : ss");
							this.gameObject.SetActive(false);
						}else if(index.Equals("FastBelt")){
							// FastBelt and ItemUp skip the draw and only swap button1 for button2,
							// mark pusseboost, send their request and hide the main buttons.
							CNetWork.Instance.pboost.fastbelt--;
							this.transform.parent.FindChild("item4_button1").gameObject.SetActive(false);
							this.transform.parent.FindChild("item4_button2").gameObject.SetActive(true);
							CNetWork.Instance.pusseboost.fastbelt = true;
							CNetWork.Instance.send("req : useboostitem : fcb");

							if(Application.loadedLevel > 1){
								transform.root.FindChild("c_result").FindChild("mainbutton").gameObject.SetActive(false);
								transform.root.FindChild("result").FindChild("mainbutton").gameObject.SetActive(false);
							}
							this.gameObject.SetActive(false);
						}else if(index.Equals("ItemUp")){
							CNetWork.Instance.pboost.itemup--;
							this.transform.parent.FindChild("item5_button1").gameObject.SetActive(false);
							this.transform.parent.FindChild("item5_button2").gameObject.SetActive(true);
							CNetWork.Instance.pusseboost.itemup = true;
							CNetWork.Instance.send("req : useboostitem : itu");

							if(Application.loadedLevel > 1){
								transform.root.FindChild("c_result").FindChild("mainbutton").gameObject.SetActive(false);
								transform.root.FindChild("result").FindChild("mainbutton").gameObject.SetActive(false);
							}
							this.gameObject.SetActive(false);
						}
					}


				}	
				// These steps run on every release while picked, even when rq was already zero or
				// there was no connection: an optional Black child of the grandparent is shown,
				// and every item but ContinueCoupon hides this counter.
				if(transform.parent.parent.FindChild("Black") != null){
					transform.parent.parent.FindChild("Black").gameObject.SetActive(true);
				}
				if(!index.Equals("ContinueCoupon")){
					this.gameObject.SetActive(false);
				}
				// Restores the normal size and clears the pick, so one release is handled once.
				transform.localScale = scale;
				ispick = false;
			}//버튼을 업업한곳
		} //if picked
	} //update()

	/// <summary>
	/// Undoes the zero-stock hiding. When the shared count no longer equals rq, for instance after
	/// it rose from 0, the usable button is shown, the third-state one hidden and this counter
	/// reactivated so Update resumes syncing. ContinueCoupon and unknown indexes are left alone.
	/// </summary>
	public void check(){
		if(index.Equals("LuckyBox")){
			if(rq != CNetWork.Instance.pboost.luckybox){
				this.transform.parent.FindChild("item1_button1").gameObject.SetActive(true);
				this.transform.parent.FindChild("item1_button3").gameObject.SetActive(false);
				this.gameObject.SetActive(true);
			}
		}else if(index.Equals("PetBot")){
			if(rq != CNetWork.Instance.pboost.petbot){
				this.transform.parent.FindChild("item2_button1").gameObject.SetActive(true);
				this.transform.parent.FindChild("item2_button3").gameObject.SetActive(false);
				this.gameObject.SetActive(true);
			}
		}else if(index.Equals("StartSlot")){
			if(rq != CNetWork.Instance.pboost.startslot){
				this.transform.parent.FindChild("item3_button1").gameObject.SetActive(true);
				this.transform.parent.FindChild("item3_button3").gameObject.SetActive(false);
				this.gameObject.SetActive(true);
			}
		}else if(index.Equals("FastBelt")){
			if(rq != CNetWork.Instance.pboost.fastbelt){
				this.transform.parent.FindChild("item4_button1").gameObject.SetActive(true);
				this.transform.parent.FindChild("item4_button3").gameObject.SetActive(false);
				this.gameObject.SetActive(true);
			}
		}else if(index.Equals("ItemUp")){
			if(rq != CNetWork.Instance.pboost.itemup){
				this.transform.parent.FindChild("item5_button1").gameObject.SetActive(true);
				this.transform.parent.FindChild("item5_button3").gameObject.SetActive(false);
				this.gameObject.SetActive(true);
			}
		}
	}
}
