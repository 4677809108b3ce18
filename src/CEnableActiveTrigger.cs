using UnityEngine;

public class CEnableActiveTrigger : MonoBehaviour {
	bool isactive;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Shows every root child named Body on the player's first entry only.
	/// </summary>
	void OnTriggerEnter(Collider coll){
		if(coll.tag.Equals("Player")){
			if(!isactive){
				isactive=true;
				for(int i=0;i<transform.root.childCount;i++){
					if(transform.root.GetChild(i).name.Equals("Body")){
						transform.root.GetChild(i).gameObject.SetActive(true);
					}
				}
			}
		}
	}
}
