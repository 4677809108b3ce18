/*
 * Slides this inventory panel up or down one unit per frame, depending on whether open or close
 * was called last, and mirrors CNetWork.Instance.invp onto child objects grouped as inve1 to
 * inve6. Each group covers four consecutive item indices: 2–5 go to inve1, 6–9 to inve2, and so on
 * up to 22–25 in inve6. Within a group, the item's child is found by the index written as text.
 * When the network list grows longer than the local copy, LateUpdate does a full rebuild of item
 * visibility and of each group's backbox state. Otherwise, while the panel is open, it only
 * toggles items whose visibility disagrees with their count.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUI_Inventory : MonoBehaviour {

	/// <summary>
	/// Set by open and cleared by close; Update uses it to pick the slide direction and LateUpdate
	/// to allow incremental syncing.
	/// </summary>
	private bool isactive;
	public CShowInvenNumbers index;
	/// <summary>
	/// Local copy of the network inventory; its length is compared with CNetWork.Instance.invp to
	/// decide when a full rebuild is due.
	/// </summary>
	private List<inventorydata> invp = new List<inventorydata>();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Open panel: climbs toward y 42.2 one unit per frame; closed panel: drops toward y 30.
		if(isactive){
			// From y 30 the panel steps 31, 32 … 42, then 43; because 43 overshoots, the next
			// frame snaps it back to 42.2.
			if(transform.position.y<42.2f){
				transform.position+=Vector3.up;
			}
			else if(transform.position.y>42.2f){
				// Snapping also resets x and z to these fixed coordinates, not just y.
				transform.position = new Vector3(-56.36659f,42.2f,21f);
			}
		}
		else{
			// Stepping down from 42.2 gives 41.2 … 30.2, then 29.2, which the next branch snaps to
			// exactly 30; at exactly 30 nothing moves.
			if(transform.position.y>30f){
				transform.position+=Vector3.down;
			}
			else if(transform.position.y<30f){
				transform.position = new Vector3(-56.36659f,30f,21f);
			}
		}
	}

	/// <summary>
	/// Runs after Update each frame, so item and backbox changes apply to the panel position
	/// already set this frame.
	/// </summary>
	void LateUpdate(){

		// Rebuilds only when the network list has grown past the local copy; the local copy is
		// refilled with the whole list.
		if(invp.Count<CNetWork.Instance.invp.Count){
			invp.Clear();

			// The whole local list is refilled; each entry's index picks a group and its count
			// decides whether that item is shown. Indices of 1 or less, or 26 and above, match no
			// branch and are ignored. For example, index 7 with count 2 activates inve2/7, and
			// with count 0 it deactivates it.
			for(int i=0;i<CNetWork.Instance.invp.Count;i++){
				invp.Add(CNetWork.Instance.invp[i]);
				if(CNetWork.Instance.invp[i].index>1&&CNetWork.Instance.invp[i].index<6&&CNetWork.Instance.invp[i].count>0){
					transform.FindChild("inve1").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(true);
				}
				else if(CNetWork.Instance.invp[i].index>1&&CNetWork.Instance.invp[i].index<6&&CNetWork.Instance.invp[i].count <= 0){
					transform.FindChild("inve1").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(false);
				}
				else if(CNetWork.Instance.invp[i].index>5&&CNetWork.Instance.invp[i].index<10&&CNetWork.Instance.invp[i].count>0){
					transform.FindChild("inve2").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(true);
				}
				else if(CNetWork.Instance.invp[i].index>5&&CNetWork.Instance.invp[i].index<10&&CNetWork.Instance.invp[i].count <= 0){
					transform.FindChild("inve2").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(false);
				}
				else if(CNetWork.Instance.invp[i].index>9&&CNetWork.Instance.invp[i].index<14&&CNetWork.Instance.invp[i].count>0){
					transform.FindChild("inve3").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(true);
				}
				else if(CNetWork.Instance.invp[i].index>9&&CNetWork.Instance.invp[i].index<14&&CNetWork.Instance.invp[i].count <= 0){
					transform.FindChild("inve3").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(false);
				}
				else if(CNetWork.Instance.invp[i].index>13&&CNetWork.Instance.invp[i].index<18&&CNetWork.Instance.invp[i].count>0){
					transform.FindChild("inve4").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(true);
				}
				else if(CNetWork.Instance.invp[i].index>13&&CNetWork.Instance.invp[i].index<18&&CNetWork.Instance.invp[i].count <= 0){
					transform.FindChild("inve4").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(false);
				}
				else if(CNetWork.Instance.invp[i].index>17&&CNetWork.Instance.invp[i].index<22&&CNetWork.Instance.invp[i].count>0){
					transform.FindChild("inve5").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(true);
				}
				else if(CNetWork.Instance.invp[i].index>17&&CNetWork.Instance.invp[i].index<22&&CNetWork.Instance.invp[i].count <= 0){
					transform.FindChild("inve5").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(false);
				}
				else if(CNetWork.Instance.invp[i].index>21&&CNetWork.Instance.invp[i].index<26&&CNetWork.Instance.invp[i].count>0){
					transform.FindChild("inve6").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(true);
				}
				else if(CNetWork.Instance.invp[i].index>21&&CNetWork.Instance.invp[i].index<26&&CNetWork.Instance.invp[i].count <= 0){
					transform.FindChild("inve6").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(false);
				}
			}

			// Per-group tally of entries with a positive count; slot 0 is inve1 and slot 5 is
			// inve6.
			int[] owned = new int[6];
			for(int i=0;i<6;i++){
				owned[i] = 0;
			}

			//check abcdef
			for(int i=0;i<CNetWork.Instance.invp.Count;i++){
				// Uses the same index ranges as the visibility pass; an entry with count 0 or less
				// adds nothing to its group.
				if(CNetWork.Instance.invp[i].index>1&&CNetWork.Instance.invp[i].index<6){
					if(CNetWork.Instance.invp[i].count>0){
						owned[0]++;
					}
				}
				else if(CNetWork.Instance.invp[i].index>5&&CNetWork.Instance.invp[i].index<10){
					if(CNetWork.Instance.invp[i].count>0){
						owned[1]++;
					}
				}
				else if(CNetWork.Instance.invp[i].index>9&&CNetWork.Instance.invp[i].index<14){
					if(CNetWork.Instance.invp[i].count>0){
						owned[2]++;
					}
				}
				else if(CNetWork.Instance.invp[i].index>13&&CNetWork.Instance.invp[i].index<18){
					if(CNetWork.Instance.invp[i].count>0){
						owned[3]++;
					}
				}
				else if(CNetWork.Instance.invp[i].index>17&&CNetWork.Instance.invp[i].index<22){
					if(CNetWork.Instance.invp[i].count>0){
						owned[4]++;
					}
				}
				else if(CNetWork.Instance.invp[i].index>21&&CNetWork.Instance.invp[i].index<26){
					if(CNetWork.Instance.invp[i].count>0){
						owned[5]++;
					}
				}
				

			}

			// Slot i maps to child "inve" + (i+1). For each group, every backbox child is hidden
			// first, then exactly one of complete, collect or empty is shown.
			for(int i=0;i<6;i++){
				// More than three positive entries shows "complete", from one to three shows
				// "collect", and none shows "empty". For example, a tally of 2 shows "collect".
				if(owned[i]>3){
					for(int j=0;j<transform.FindChild("inve"+(i+1).ToString()).FindChild("backbox").childCount;j++){
						transform.FindChild("inve"+(i+1).ToString()).FindChild("backbox").GetChild(j).gameObject.SetActive(false);
					}
					transform.FindChild("inve"+(i+1).ToString()).FindChild("backbox").FindChild("complete").gameObject.SetActive(true);
				}
				else if(owned[i]>0){
					for(int j=0;j<transform.FindChild("inve"+(i+1).ToString()).FindChild("backbox").childCount;j++){
						transform.FindChild("inve"+(i+1).ToString()).FindChild("backbox").GetChild(j).gameObject.SetActive(false);
					}
					transform.FindChild("inve"+(i+1).ToString()).FindChild("backbox").FindChild("collect").gameObject.SetActive(true);
				}
				else{
					for(int j=0;j<transform.FindChild("inve"+(i+1).ToString()).FindChild("backbox").childCount;j++){
						transform.FindChild("inve"+(i+1).ToString()).FindChild("backbox").GetChild(j).gameObject.SetActive(false);
					}
					transform.FindChild("inve"+(i+1).ToString()).FindChild("backbox").FindChild("empty").gameObject.SetActive(true);
				}
			}

		}
		else if(isactive){
			// Reached only when the local list is at least as long as the network list, so invp[i]
			// stays in range for every i used here. This path runs only while the panel is open,
			// and changes only items whose state differs from their count.
			for(int i=0;i<CNetWork.Instance.invp.Count;i++){
				// Compares against activeInHierarchy, which is false whenever the item or any of
				// its ancestors is inactive; an item is activated only when it is not already
				// visible and its count is positive.
				if(CNetWork.Instance.invp[i].index>1&&CNetWork.Instance.invp[i].index<6&&
				   CNetWork.Instance.invp[i].count>0&&
				   !transform.FindChild("inve1").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.activeInHierarchy){
					// Copies the new count into the local entry so the local list follows the
					// network values between rebuilds.
					invp[i].count = CNetWork.Instance.invp[i].count;
					transform.FindChild("inve1").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(true);
				}

				else if(CNetWork.Instance.invp[i].index>1&&CNetWork.Instance.invp[i].index<6&&
				        CNetWork.Instance.invp[i].count<=0&&
				        transform.FindChild("inve1").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.activeInHierarchy){
					transform.FindChild("inve1").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(false);
				}

				else if(CNetWork.Instance.invp[i].index>5&&CNetWork.Instance.invp[i].index<10&&
				        CNetWork.Instance.invp[i].count>0&&
				        !transform.FindChild("inve2").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.activeInHierarchy){
					invp[i].count = CNetWork.Instance.invp[i].count;
					transform.FindChild("inve2").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(true);
				}

				else if(CNetWork.Instance.invp[i].index>5&&CNetWork.Instance.invp[i].index<10&&
				        CNetWork.Instance.invp[i].count<=0&&
				        transform.FindChild("inve2").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.activeInHierarchy){
					invp[i].count = CNetWork.Instance.invp[i].count;
					transform.FindChild("inve2").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(false);
				}

				else if(CNetWork.Instance.invp[i].index>9&&CNetWork.Instance.invp[i].index<14&&
				        CNetWork.Instance.invp[i].count>0&&
				        !transform.FindChild("inve3").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.activeInHierarchy){
					invp[i].count = CNetWork.Instance.invp[i].count;
					transform.FindChild("inve3").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(true);
				}

				else if(CNetWork.Instance.invp[i].index>9&&CNetWork.Instance.invp[i].index<14&&
				        CNetWork.Instance.invp[i].count<=0&&
				        transform.FindChild("inve3").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.activeInHierarchy){
					invp[i].count = CNetWork.Instance.invp[i].count;
					transform.FindChild("inve3").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(false);
				}

				else if(CNetWork.Instance.invp[i].index>13&&CNetWork.Instance.invp[i].index<18&&
				        CNetWork.Instance.invp[i].count>0&&
				        !transform.FindChild("inve4").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.activeInHierarchy){
					invp[i].count = CNetWork.Instance.invp[i].count;
					transform.FindChild("inve4").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(true);
				}

				else if(CNetWork.Instance.invp[i].index>13&&CNetWork.Instance.invp[i].index<18&&
				        CNetWork.Instance.invp[i].count<=0&&
				        transform.FindChild("inve4").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.activeInHierarchy){
					invp[i].count = CNetWork.Instance.invp[i].count;
					transform.FindChild("inve4").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(false);
				}

				else if(CNetWork.Instance.invp[i].index>17&&CNetWork.Instance.invp[i].index<22&&
				        CNetWork.Instance.invp[i].count>0&&
				        !transform.FindChild("inve5").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.activeInHierarchy){
					invp[i].count = CNetWork.Instance.invp[i].count;
					transform.FindChild("inve5").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(true);
				}

				else if(CNetWork.Instance.invp[i].index>17&&CNetWork.Instance.invp[i].index<22&&
				        CNetWork.Instance.invp[i].count<=0&&
				        transform.FindChild("inve5").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.activeInHierarchy){
					invp[i].count = CNetWork.Instance.invp[i].count;
					transform.FindChild("inve5").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(false);
				}

				else if(CNetWork.Instance.invp[i].index>21&&CNetWork.Instance.invp[i].index<26&&
				        CNetWork.Instance.invp[i].count>0&&
				        !transform.FindChild("inve6").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.activeInHierarchy){
					invp[i].count = CNetWork.Instance.invp[i].count;
					transform.FindChild("inve6").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(true);
				}

				else if(CNetWork.Instance.invp[i].index>21&&CNetWork.Instance.invp[i].index<26&&
				        CNetWork.Instance.invp[i].count<=0&&
				        transform.FindChild("inve6").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.activeInHierarchy){
					invp[i].count = CNetWork.Instance.invp[i].count;
					transform.FindChild("inve6").FindChild(CNetWork.Instance.invp[i].index.ToString()).gameObject.SetActive(false);
				}

			}
		}
	}

	/// <summary>
	/// Only sets the flag; the panel moves over the following frames in Update.
	/// </summary>
	public void open(){
		isactive = true;
	}

	/// <summary>
	/// Only clears the flag; Update then lowers the panel and LateUpdate stops incremental syncing.
	/// </summary>
	public void close(){
		isactive = false;
	}

}
