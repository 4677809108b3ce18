/*
 * On the Player's first entry, shows the Player's emoticon child set to frame emoticon and hides
 * this trigger's start child. A second entry hides the emoticon and destroys the trigger.
 */
using UnityEngine;

public class CEmoticonTrigger : MonoBehaviour {
	public int emoticon=1;
	bool isactive;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnTriggerEnter(Collider coll){
		if(coll.tag.Equals("Player")){
			if(!isactive){
				GameObject.Find("Player").transform.FindChild("emoticon").gameObject.SetActive(true);
				GameObject.Find("Player").transform.FindChild("emoticon").GetComponent<CEmotion>().init(emoticon);
				isactive=true;
				transform.FindChild("start").gameObject.SetActive(false);
			}else{
				GameObject.Find("Player").transform.FindChild("emoticon").gameObject.SetActive(false);
				Destroy(this.gameObject);
			}
		}
	}
}
