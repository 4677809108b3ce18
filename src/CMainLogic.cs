/*
 * Runs the level's per-frame loop from a camera object. It pauses play while CUVAni is not done,
 * reads pause and replay clicks through the Uicam camera, queues vertical pans as the player's
 * height changes, spawns items onto a belt list and scrolls this camera and ItemCamera sideways.
 * The reset flag on the player's CCharacterController is the shared signal: this script sets it
 * when the player falls or leaves the view, then respawns at spoint and clears all items.
 * CItemControll pairs each spawned object with a number.
 */
using UnityEngine;
using System.Collections.Generic;

public class CMainLogic : MonoBehaviour {

	protected Ray ray;
	protected RaycastHit hit;
	public List<GameObject> generateitem = new List<GameObject>();
	/// <summary>
	/// Items riding the belt, oldest first; index 0 is the one outlined and dragged while ispick is
	/// set.
	/// </summary>
	private List<CItemControll> conveyorbelt = new List<CItemControll>();
	private List<GameObject> items = new List<GameObject>();
	/// <summary>
	/// End times in milliseconds of queued vertical pans, kept in step with movingdir, which holds
	/// +1 for up and -1 for down.
	/// </summary>
	private List<double> movingtime = new List<double>();
	private List<int> movingdir = new List<int>();
	private GameObject uicamera;
	/// <summary>
	/// Player height when the last pan was queued; a change of 2 or more from it queues another.
	/// </summary>
	private float prevy = 3.827738f;
	/// <summary>
	/// Respawn x for the player, changed through savepoint.
	/// </summary>
	private float spoint = 153.1463f;
	/// <summary>
	/// Seconds since the last spawn; a spawn needs it to reach 2 - level * 0.5, so 2 s on level 0,
	/// 1.5 s on level 1 and 1 s on level 2.
	/// </summary>
	private float addtime = 0.0f;
	private float timer = 0.0f;
	private float camy;
	private bool ispick = false;
	/// <summary>
	/// Millisecond time until which the catch-up scroll runs; 0 keeps it off.
	/// </summary>
	private double timertime;
	private double moveytime;
	private GameObject spot;
	private GameObject hud;
	private bool ispause = false;
	/// <summary>
	/// Index of the current entry in CGenerateItem.Instance.gitems; it only rises during play and
	/// returns to 0 on reset.
	/// </summary>
	private int gitemindex;
	
	// Use this for initialization
	void Start () {
		timertime = System.DateTime.Now.Ticks / 10000;
		moveytime = System.DateTime.Now.Ticks / 10000;
		spot = GameObject.Find("DisplaySpot");
		hud = GameObject.Find ("Hud");
		uicamera = GameObject.Find("Uicam").gameObject;

		spot.SetActive(false);
		// Starting at the threshold lets the first item spawn on the first frame that reaches the
		// spawn code.
		addtime = 2.0f - CLevelScripts.Instance.level * 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
		// timeScale is set back to 1 each frame and held at 0 only while CUVAni is not done, which
		// stops physics and makes deltaTime 0.
		Time.timeScale = 1.0f;

		if (!CUVAni.Instance.isdone) {
			ispause = true;
			Time.timeScale = 0f;
		}

		else {
			ispause = false;
		}

		if (Input.GetButtonUp ("Fire1")) {
			ray =  uicamera.camera.ScreenPointToRay(Input.mousePosition);
			
			if (Physics.Raycast (ray, out hit)) {
				if (hit.transform.name.Equals("pausebutton")) {
					if (CUVAni.Instance.isdone) CUVAni.Instance.pause();
					else CUVAni.Instance.resume();
										
					// This skips only the rest of this frame; later frames follow
					// CUVAni.Instance.isdone again.
					ispause = true;
				}
				
				if (hit.transform.name.Equals("replaybutton")) {
					// Only raises the flag; the respawn itself runs in the reset block below once
					// play is not paused.
					GameObject.Find("Player").GetComponent<CCharacterController>().reset = true;
				}
			}
		}
		
		if (!ispause) {
			if (Mathf.Abs(GameObject.Find("Player").transform.position.y - prevy) >= 2.0f) {
				// Each queued pan lasts 1000 ms from the end of the one queued before it, or from
				// now. Pans run one at a time, in the order queued.
				movingtime.Add (System.Math.Max(movingtime.Count > 0 ? movingtime[movingtime.Count - 1] : 0, System.DateTime.Now.Ticks / 10000) + 1000);
				
				// The height differs by at least 2 here, so exactly one direction is added and
				// movingdir stays as long as movingtime.
				if (GameObject.Find("Player").transform.position.y > prevy) movingdir.Add(1);
				else if (GameObject.Find("Player").transform.position.y < prevy) movingdir.Add (-1);
				
				// Example: from prevy 3.83 a climb to 5.9 queues one upward pan and makes 5.9 the
				// new reference.
				prevy = GameObject.Find("Player").transform.position.y;
			}
			
			if (movingtime.Count > 0) {
				// Only the front pan moves anything, 0.01 per frame, so at 60 frames a second it
				// covers about 0.6 units; a pan queued behind it ends 1000 ms after it and gets
				// its full second once at the front.
				if (movingtime[0] > System.DateTime.Now.Ticks / 10000) {
					transform.Translate(0.0f, 0.01f * movingdir[0], 0.0f);
					GameObject.Find("ItemCamera").transform.Translate(0.0f, 0.01f * movingdir[0], 0.0f);
					camy += 0.01f * movingdir[0];
					
					for (int i = 0; i < conveyorbelt.Count; i++) {
						// Belt items move with the camera so they keep their place on screen
						// during a pan.
						conveyorbelt[i].body.transform.Translate(0.0f, 0.01f * movingdir[0], 0.0f);
					}
				}
				
				else {
					movingtime.Remove(movingtime[0]);
					movingdir.Remove(movingdir[0]);
				}
			}
			
			// Respawn: it undoes the run and adds one to the HUD diecount text, which must parse
			// as an int. It clears the flag near the end, so the spawn and scroll code below runs
			// in this same frame.
			if (GameObject.Find("Player").GetComponent<CCharacterController>().reset) {
				gitemindex = 0;
				movingtime.Clear();
				movingdir.Clear();
				spot.SetActive(false);				
				ispick = false;
				addtime = 2.0f - CLevelScripts.Instance.level * 0.5f;
				
				GameObject.Find("Player").rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
				GameObject.Find("Player").rigidbody.isKinematic = true;
				GameObject.Find("Player").rigidbody.useGravity = false;
				
				((hud.transform.FindChild("diecount")).GetComponent("TextMesh") as TextMesh).text = (int.Parse(((hud.transform.FindChild("diecount")).GetComponent("TextMesh") as TextMesh).text) + 1).ToString();
				
				for (int i = 0; i < conveyorbelt.Count; i++) {
					conveyorbelt[i].body.transform.position += Vector3.right * 0.1f;
					Destroy (conveyorbelt[i].body);
				}
				
				conveyorbelt.Clear();
				
				for (int i = 0; i < items.Count; i++) {
					Destroy (items[i]);
				}
				
				items.Clear();
				
				GameObject.Find ("Player").transform.position = new Vector3 (spoint, 5.824512f, 6.0f);
				
				if (GameObject.Find("Player").GetComponent<CCharacterController>().gamedir < 0) {
					GameObject.Find ("Player").transform.position += Vector3.up * 10.0f;
				}
				
				// The camera and ItemCamera go 10 units left of spoint for a positive gamedir and
				// 10 right for a negative one, 17 above the player's new height; a gamedir of 0
				// leaves them where they are.
				if (GameObject.Find("Player").GetComponent<CCharacterController>().gamedir > 0) {
					this.transform.position = new Vector3(spoint - 10.0f, GameObject.Find("Player").transform.position.y + 17.0f, 66.87868f);
					GameObject.Find("ItemCamera").transform.position = new Vector3(spoint - 10.0f, GameObject.Find("Player").transform.position.y + 17.0f, 66.87868f);
				}
				
				else if (GameObject.Find("Player").GetComponent<CCharacterController>().gamedir < 0) {
					this.transform.position = new Vector3(spoint + 10.0f, GameObject.Find("Player").transform.position.y + 17.0f, 66.87868f);
					GameObject.Find("ItemCamera").transform.position = new Vector3(spoint + 10.0f, GameObject.Find("Player").transform.position.y + 17.0f, 66.87868f);
				}
				
				GameObject.Find("Player").GetComponent<CCharacterController>().reset = false;
				GameObject.Find("Player").GetComponent<CCharacterController>().isstop = false;
				GameObject.Find("Player").GetComponent<CCharacterController>().isdownspeed = false;
				GameObject.Find("Player").GetComponent<CCharacterController>().animation.Play();
				GameObject.Find("Player").GetComponent<CCharacterController>().isboosting = false;
				GameObject.Find("Player").GetComponent<CCharacterController>().boosttimer = 0;
				GameObject.Find("Player").rigidbody.isKinematic = false;
				GameObject.Find("Player").rigidbody.useGravity = true;
				GameObject.Find("Player").GetComponent<CCharacterController>().playerspeed = 0.015f;
				// Zeroing addtime makes the first spawn after a respawn wait a full interval, and
				// timertime 0 keeps the catch-up scroll off until triggered.
				addtime = 0.0f;
				timertime = 0;
			}
			
			if (!GameObject.Find("Player").GetComponent<CCharacterController>().reset) {
				addtime += Time.deltaTime;
			
				if (CGenerateItem.Instance.gitems.Count > gitemindex) {
					// The current entry applies only while the player is inside its min/max box on
					// both x and y; outside it the fixed table below is used.
					if (GameObject.Find ("Player").transform.position.x >= CGenerateItem.Instance.gitems[gitemindex].min.x && GameObject.Find ("Player").transform.position.x <= CGenerateItem.Instance.gitems[gitemindex].max.x && GameObject.Find ("Player").transform.position.y >= CGenerateItem.Instance.gitems[gitemindex].min.y && GameObject.Find ("Player").transform.position.y <= CGenerateItem.Instance.gitems[gitemindex].max.y) {
						if (addtime >= (2.0f - CLevelScripts.Instance.level * 0.5f)) {
							// Weighted pick: prob falls in [0, sum) and the scan below picks the
							// entry whose running range holds it. With weights {3, 1, 2}, sum is
							// 6; prob 4 skips [0,3) and [3,4) and lands in [4,6), choosing index
							// 2.
							int weightsum = 0;
				
							for (int i = 0; i < CGenerateItem.Instance.gitems[gitemindex].probabillity.Length; i++) {
								weightsum += CGenerateItem.Instance.gitems[gitemindex].probabillity[i];
							}
				
							int prob = Random.Range (0, weightsum);
							weightsum = 0;
							GameObject tempobj = null;
				
							// Entry i spawns generateitem[i]; a zero weight has an empty range and
							// is never chosen, and if every weight is zero nothing spawns though
							// the timer still restarts.
							for (int i = 0; i < CGenerateItem.Instance.gitems[gitemindex].probabillity.Length; i++) {
								if (prob >= weightsum && prob < weightsum + CGenerateItem.Instance.gitems[gitemindex].probabillity[i]) {
									tempobj = Instantiate (generateitem [i]) as GameObject;
					
									// Index 0 is tilted 60 degrees on z and tagged 1, index 5
									// keeps its rotation and is tagged 3, and every other index
									// tilts -60 degrees on x and is tagged 2.
									if (i == 0) {
										tempobj.transform.Rotate (0.0f, 0.0f, 60.0f);
									}
					
									else if (i == 5) {
										tempobj.transform.Rotate (0.0f, 0.0f, 0.0f);
									}
					
									else {
										tempobj.transform.Rotate (-60.0f, 0.0f, 0.0f);
									}
					
									// Items appear 12 left of and 19.3 below this camera, so the
									// spawn point moves with every scroll and pan.
									tempobj.transform.position = new Vector3 (transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
									tempobj.rigidbody.useGravity = true;
					
									if (i == 0) {
										conveyorbelt.Add(new CItemControll(1, tempobj));
									}
						
									else if (i == 5) {
										conveyorbelt.Add(new CItemControll(3, tempobj));
									}
						
									else {
										conveyorbelt.Add(new CItemControll(2, tempobj));
									}
								}
					
								weightsum += CGenerateItem.Instance.gitems[gitemindex].probabillity[i];
							}
				
							addtime = 0.0f;
						}
					}
					
					else {
						if (addtime >= (2.0f - CLevelScripts.Instance.level * 0.5f)) {
							// Random.Range with int bounds excludes the maximum, so prob is 0 to
							// 99: 0-50 gives index 0 (51%), 51-65 index 1 (15%), 66-80 indices 2,
							// 3, 4 (5% each), 81-90 index 5 (10%), 91-98 Item_Ice (8%), 99
							// Item_Boost (1%).
							int prob = Random.Range(0, 100);
							GameObject tempobj = null;
							
							if (prob <= 50) {
								tempobj = Instantiate(generateitem[0]) as GameObject;
								tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
								tempobj.transform.Rotate(0.0f, 0.0f, 60.0f);
								tempobj.rigidbody.useGravity = true;
								conveyorbelt.Add(new CItemControll(1, tempobj));
							}
							
							else if (prob > 50 && prob <= 65) {
								tempobj = Instantiate(generateitem[1]) as GameObject;
								tempobj.transform.Rotate(-60.0f, 0.0f, 0.0f);
								tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
								tempobj.rigidbody.useGravity = true;
								conveyorbelt.Add(new CItemControll(2, tempobj));
							}
							
							else if (prob > 65 && prob <= 70) {
								tempobj = Instantiate(generateitem[2]) as GameObject;
								tempobj.transform.Rotate(-60.0f, 0.0f, 0.0f);
								tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
								tempobj.rigidbody.useGravity = true;
								conveyorbelt.Add(new CItemControll(2, tempobj));
							}
							
							else if (prob > 70 && prob <= 75) {
								tempobj = Instantiate(generateitem[3]) as GameObject;
								tempobj.transform.Rotate(-60.0f, 0.0f, 0.0f);
								tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
								tempobj.rigidbody.useGravity = true;
								conveyorbelt.Add(new CItemControll(2, tempobj));
							}
							
							else if (prob > 75 && prob <= 80) {
								tempobj = Instantiate(generateitem[4]) as GameObject;
								tempobj.transform.Rotate(-60.0f, 0.0f, 0.0f);
								tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
								tempobj.rigidbody.useGravity = true;
								conveyorbelt.Add(new CItemControll(2, tempobj));
							}
							
							else if (prob > 80 && prob <= 90) {
								tempobj = Instantiate(generateitem[5]) as GameObject;
								tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
								tempobj.rigidbody.useGravity = true;
								conveyorbelt.Add(new CItemControll(3, tempobj));
							}
							
							else if (prob > 90 && prob <= 98) {
								// Ice and boost items are copies of scene objects found by name,
								// not prefabs from generateitem, so those objects must exist in
								// the scene.
								tempobj = Instantiate(GameObject.Find("Item_Ice")) as GameObject;
								tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
								tempobj.rigidbody.useGravity = true;
								conveyorbelt.Add(new CItemControll(3, tempobj));
							}
							
							else if (prob > 98 && prob <= 100) {
								tempobj = Instantiate(GameObject.Find("Item_Boost")) as GameObject;
								tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
								tempobj.rigidbody.useGravity = true;
								conveyorbelt.Add(new CItemControll(3, tempobj));
							}
							
							addtime = 0.0f;
						}
					}
					
					// The index moves on once the player's x is below this entry's min.x, by at
					// most one per frame.
					if (CGenerateItem.Instance.gitems[gitemindex].min.x > GameObject.Find("Player").transform.position.x)
						gitemindex ++;
				}
				
				else {
					if (addtime >= (2.0f - CLevelScripts.Instance.level * 0.5f)) {
						// With no entries left the same fixed table as above is used.
						int prob = Random.Range(0, 100);
						GameObject tempobj = null;
						
						if (prob <= 50) {
							tempobj = Instantiate(generateitem[0]) as GameObject;
							tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
							tempobj.transform.Rotate(0.0f, 0.0f, 60.0f);
							tempobj.rigidbody.useGravity = true;
							conveyorbelt.Add(new CItemControll(1, tempobj));
						}
						
						else if (prob > 50 && prob <= 65) {
							tempobj = Instantiate(generateitem[1]) as GameObject;
							tempobj.transform.Rotate(-60.0f, 0.0f, 0.0f);
							tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
							tempobj.rigidbody.useGravity = true;
							conveyorbelt.Add(new CItemControll(2, tempobj));
						}
						
						else if (prob > 65 && prob <= 70) {
							tempobj = Instantiate(generateitem[2]) as GameObject;
							tempobj.transform.Rotate(-60.0f, 0.0f, 0.0f);
							tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
							tempobj.rigidbody.useGravity = true;
							conveyorbelt.Add(new CItemControll(2, tempobj));
						}
						
						else if (prob > 70 && prob <= 75) {
							tempobj = Instantiate(generateitem[3]) as GameObject;
							tempobj.transform.Rotate(-60.0f, 0.0f, 0.0f);
							tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
							tempobj.rigidbody.useGravity = true;
							conveyorbelt.Add(new CItemControll(2, tempobj));
						}
						
						else if (prob > 75 && prob <= 80) {
							tempobj = Instantiate(generateitem[4]) as GameObject;
							tempobj.transform.Rotate(-60.0f, 0.0f, 0.0f);
							tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
							tempobj.rigidbody.useGravity = true;
							conveyorbelt.Add(new CItemControll(2, tempobj));
						}
						
						else if (prob > 80 && prob <= 90) {
							tempobj = Instantiate(generateitem[5]) as GameObject;
							tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
							tempobj.rigidbody.useGravity = true;
							conveyorbelt.Add(new CItemControll(3, tempobj));
						}
						
						else if (prob > 90 && prob <= 98) {
							tempobj = Instantiate(GameObject.Find("Item_Ice")) as GameObject;
							tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
							tempobj.rigidbody.useGravity = true;
							conveyorbelt.Add(new CItemControll(3, tempobj));
						}
						
						else if (prob > 98 && prob <= 100) {
							tempobj = Instantiate(GameObject.Find("Item_Boost")) as GameObject;
							tempobj.transform.position = new Vector3(transform.position.x - 12.0f, transform.position.y - 19.3f, 13.215f);
							tempobj.rigidbody.useGravity = true;
							conveyorbelt.Add(new CItemControll(3, tempobj));
						}
						
						addtime = 0.0f;
					}
				}
				
				for (int i = 0; i < conveyorbelt.Count; i++) {
					// Belt speed per frame is 0.1, 0.125 or 0.15 for levels 0, 1 and 2; any other
					// level leaves the belt still.
					if (CLevelScripts.Instance.level == 0) {
						conveyorbelt[i].body.transform.position += Vector3.right * 0.1f;
					}
					
					else if (CLevelScripts.Instance.level == 1) {
						conveyorbelt[i].body.transform.position += Vector3.right * 0.125f;
					}
					
					else if (CLevelScripts.Instance.level == 2) {
						conveyorbelt[i].body.transform.position += Vector3.right * 0.15f;
					}
					
					// The outline marks the front item, or the second one while the front is being
					// dragged; the check runs for every item but only turns outlines on.
					if (!ispick) {
						if (!conveyorbelt[0].body.transform.FindChild("outline").gameObject.activeInHierarchy) {
							conveyorbelt[0].body.transform.FindChild("outline").gameObject.SetActive(true);
						}
					}
					
					else {
						if (conveyorbelt.Count > 1 && !conveyorbelt[1].body.transform.FindChild("outline").gameObject.activeInHierarchy) {
							conveyorbelt[1].body.transform.FindChild("outline").gameObject.SetActive(true);
						}
					}
					
					// An item is removed once its position minus its collider size reaches the
					// left edge of this camera's view; i-- keeps the loop from skipping the item
					// that slides into slot i.
					if (camera.WorldToViewportPoint(conveyorbelt[i].body.transform.position - conveyorbelt[i].body.GetComponent<BoxCollider>().size).x <= 0) {
						Destroy(conveyorbelt[i].body);
						conveyorbelt.Remove(conveyorbelt[i]);
						i--;
					}
				}
				
				// If the main camera is more than 12 units right of the player while gamedir is
				// positive, both cameras jump to 11 left of and 17 above the player.
				if (Camera.main.transform.position.x - GameObject.Find("Player").transform.position.x > 12.0f && GameObject.Find("Player").GetComponent<CCharacterController>().gamedir > 0) {
					this.transform.position = new Vector3(GameObject.Find ("Player").transform.position.x - 11.0f, GameObject.Find("Player").transform.position.y + 17.0f, 66.733f);
					GameObject.Find("ItemCamera").transform.position = new Vector3(GameObject.Find ("Player").transform.position.x - 11.0f, GameObject.Find("Player").transform.position.y + 17.0f, 66.733f);
				}
	
	
				// For a positive gamedir, a player at most 5 units right of the main camera renews
				// the catch-up window to 2000 ms from now; for a negative gamedir the test is at
				// least 5 units right.
				if (GameObject.Find ("Player").transform.position.x - Camera.main.transform.position.x <= 5.0f && GameObject.Find("Player").GetComponent<CCharacterController>().gamedir > 0) {
					timertime = System.DateTime.Now.Ticks / 10000 + 2000;
				}
				
				else if (GameObject.Find ("Player").transform.position.x - Camera.main.transform.position.x >= 5.0f && GameObject.Find("Player").GetComponent<CCharacterController>().gamedir < 0) {
					timertime = System.DateTime.Now.Ticks / 10000 + 2000;
				}

				// The catch-up moves both cameras 0.03 + 0.01 * level per frame, left for a
				// positive gamedir and right for a negative one; level 2 gives 0.05.
				if (System.DateTime.Now.Ticks / 10000 <= timertime) {
					if (GameObject.Find("Player").GetComponent<CCharacterController>().gamedir > 0) {
						transform.position += Vector3.left * (0.03f + CLevelScripts.Instance.level * 0.01f);
						GameObject.Find ("ItemCamera").transform.position += Vector3.left * (0.03f + CLevelScripts.Instance.level * 0.01f);
					}
					
					else if (GameObject.Find("Player").GetComponent<CCharacterController>().gamedir < 0) {
						transform.position += Vector3.right * (0.03f + CLevelScripts.Instance.level * 0.01f);
						GameObject.Find ("ItemCamera").transform.position += Vector3.right * (0.03f + CLevelScripts.Instance.level * 0.01f);
					}
				}
				
				// Falling below y -3 only raises the reset flag; the respawn runs on the next
				// frame.
				if (GameObject.Find("Player").transform.position.y <= -3.0f) {
					GameObject.Find("Player").GetComponent<CCharacterController>().reset = true;
				}
				
				// While dragging, the front belt item follows the pointer's world x at its own
				// height, with the spot 12 below; releasing drops it into physics and moves it
				// from conveyorbelt to items.
				if (ispick) {
					conveyorbelt[0].body.transform.position = new Vector3(GetWorldMousePosition().x, conveyorbelt[0].body.transform.position.y, conveyorbelt[0].body.transform.position.z);
					spot.transform.position = new Vector3(GetWorldMousePosition().x, conveyorbelt[0].body.transform.position.y - 12.0f, 0.0f);
				
					if (Input.GetButtonUp("Fire1")) {
						spot.SetActive(false);
						conveyorbelt[0].body.layer = 0;
						conveyorbelt[0].body.rigidbody.isKinematic = false;
						ispick = false;
						items.Add(conveyorbelt[0].body);
						conveyorbelt.Remove(conveyorbelt[0]);
					}
				}
				
				// The player resets once a point one unit to its left passes the view's left edge,
				// or one unit to its right passes the right edge.
				if (camera.WorldToViewportPoint(GameObject.Find ("Player").transform.position + Vector3.left).x <= 0.0f) {
					GameObject.Find("Player").GetComponent<CCharacterController>().reset = true;
				}
				
				else if (camera.WorldToViewportPoint(GameObject.Find ("Player").transform.position - Vector3.left).x >= 1.0f) {
					GameObject.Find("Player").GetComponent<CCharacterController>().reset = true;
				}
				
				else {
					// Otherwise the view drifts every frame by gamedir * (0.01 + 0.003 * level),
					// leftward for a positive gamedir; level 1 with gamedir 1 gives 0.013.
					transform.position += Vector3.left * GameObject.Find ("Player").GetComponent<CCharacterController>().gamedir * (0.01f + CLevelScripts.Instance.level * 0.003f);
					GameObject.Find("ItemCamera").transform.position += Vector3.left * GameObject.Find ("Player").GetComponent<CCharacterController>().gamedir * (0.01f + CLevelScripts.Instance.level * 0.003f);
				}
			}
		}
	}

	/// <summary>
	/// Sets the x the player respawns at on the next reset; height and camera placement come from
	/// the reset block.
	/// </summary>
	public void savepoint (float x) {
		spoint = x;
	}

	public Vector3 GetMousePosition () {
		if (Input.touchCount > 0) return (Vector3)Input.GetTouch(0).position;
		return Input.mousePosition;
	}

	public Vector3 GetWorldMousePosition () {
		Vector3 mp = GetMousePosition();

		// Depth 50 puts the point 50 units in front of this camera; only its x is used when
		// dragging.
		return camera.ScreenToWorldPoint(new Vector3(mp.x, mp.y, 50.0f));
	}
}

/// <summary>
/// Pairs a spawned object with the number in index: 1 for generateitem[0], 3 for generateitem[5]
/// and the ice and boost copies, 2 for the rest.
/// </summary>
public class CItemControll {
	
	public int index;
	public GameObject body;
	
	public CItemControll(int i, GameObject g) {
		index = i;
		body = g;
	}
}
