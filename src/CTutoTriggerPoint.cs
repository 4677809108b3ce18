/*
 * Shows a tutorial title and message once when the Player enters this trigger, and pauses scripts
 * that check CUVAni.Instance.isdone, the player's sounds and picking.
 */
using UnityEngine;

public class CTutoTriggerPoint : MonoBehaviour {
    public string  Title;
    public string  TextMessage;
	GameObject textmessage,titlemessage;
	GameObject player;
	// Use this for initialization
	void Start () {
		textmessage = GameObject.Find("UI").transform.FindChild("Tutorial_Text").gameObject;
		titlemessage = GameObject.Find("UI").transform.FindChild("Title_Text").gameObject;
		player = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider coll){
		if(coll.tag.Equals("Player")){
			CUVAni.Instance.isdone = false;
			textmessage.SetActive(true);
			titlemessage.SetActive(true);

			// The token /return in the inspector text becomes a line break.
			textmessage.GetComponent<TextMesh>().text = TextMessage.Replace("/return","\n");
			titlemessage.GetComponent<TextMesh>().text = Title.Replace("/return","\n");
			AudioSource[] audio = player.GetComponents<AudioSource>();
			for(int i=0;i<audio.Length ; i++){
				audio[i].Pause();
			}
			Camera.main.GetComponent<CMainOpenScene>().disbalePick();
			// Destroying itself keeps the message from showing again on a later entry.
			Destroy(this.gameObject);
		}
	}
}
