/*
 * Implements a slowing field. In LateUpdate, the Player's play speed is set to a tenth of its
 * speed while the Player is inside and to full speed otherwise, and every recorded
 * CEnemyA2Controller is held at speed 0. Enemies are recorded on entry. On stay, Body children
 * under any root that has a Switch_UI child are recorded as CTriggerConstruct. Disabling the
 * component gives the player a short boost, restores each enemy's startspeed and calls hitdown,
 * then turns each construct off with "Blue".
 */
using UnityEngine;
using System.Collections.Generic;

public class CEmpArea : MonoBehaviour {
	bool isonplayer;
	List<CEnemyA2Controller> enemys = new List<CEnemyA2Controller>();
	List<CTriggerConstruct> constructs = new List<CTriggerConstruct>();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void LateUpdate(){
		if(isonplayer){
			GameObject.Find("Player").GetComponent<CCharacterController>().setPlaySpeed(GameObject.Find("Player").GetComponent<CCharacterController>().speed*0.1f);
		}else{
			GameObject.Find("Player").GetComponent<CCharacterController>().setPlaySpeed(GameObject.Find("Player").GetComponent<CCharacterController>().speed);
		}
		for(int i=0;i<enemys.Count;i++){
			enemys[i].speed=0;
		}
	}
	void OnTriggerEnter(Collider coll){
		if(coll.GetComponent<CEnemyA2Controller>()!=null){
			bool isadd = false;
			// A linear scan keeps each enemy listed only once.
			for(int i=0;i<enemys.Count;i++){
				if(coll.GetComponent<CEnemyA2Controller>()==enemys[i]){
					isadd = true;
				}
			}
			if(isadd == false){
				enemys.Add(coll.GetComponent<CEnemyA2Controller>());
			}
		}
	}
	void OnTriggerStay(Collider coll){
		if(coll.tag.Equals("Player")){
			isonplayer=true;
		}else if(coll.GetComponent<CEnemyA2Controller>()!=null){
			coll.GetComponent<CEnemyA2Controller>().speed=0;
		}
		// OnTriggerStay runs every physics step, so the scan below must skip constructs that are
		// already listed.
		if(coll.transform.root.FindChild("Switch_UI")!=null){
			for(int aa=0;aa<coll.transform.root.childCount;aa++){
				
				if(coll.transform.root.GetChild(aa).name.Equals("Body")){
					bool isadd = false;
					for(int i=0;i<constructs.Count;i++){
						if(coll.transform.root.GetChild(aa).GetComponent<CTriggerConstruct>()==constructs[i]){
							isadd = true;
						}
					}
					if(isadd == false){
						Debug.Log(coll.transform.root.name);
						constructs.Add(coll.transform.root.GetChild(aa).GetComponent<CTriggerConstruct>());
					}
					
				}
				
			}
		}
	}
	void OnTriggerExit(Collider coll){
		if(coll.tag.Equals("Player")){
			isonplayer=false;
			
		}
	}
	void OnDisable(){
		if(isonplayer){
			GameObject.Find("Player").GetComponent<CCharacterController>().setSpeed(GameObject.Find("Player").GetComponent<CCharacterController>().speed);
			GameObject.Find("Player").GetComponent<CCharacterController>().isboosting=true;
			// The boost ends 1000 ms after disabling, on the same Ticks/10000 millisecond clock
			// used elsewhere.
			GameObject.Find("Player").GetComponent<CCharacterController>().boosttimer = System.DateTime.Now.Ticks/10000+1000;
		}
		for(int i=0;i<enemys.Count;i++){
			enemys[i].speed=enemys[i].startspeed;
			enemys[i].hitdown();
		}
		for(int i=0;i<constructs.Count;i++){
			constructs[i].off("Blue");
		}
		// Only constructs are cleared here; enemys keeps its entries.
		constructs.Clear();
	}
}
