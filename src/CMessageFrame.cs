/*
 * Lays out one entry of a message list: sortoder places it by its slot index, and init fills its
 * recipient text, renames its button after the message number and picks the shown text. The
 * message codes "11" and "12" are swapped for text in the language held in
 * CNetWork.Instance.lanague, with English as the fallback; any other text is shown as it is.
 */
using UnityEngine;

public class CMessageFrame : MonoBehaviour {
	string message;
	string id;
	public int messagenumber=0;
	public string servicemessage;
	int messageoder;
	string name = string.Empty;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {



	}

	void LateUpdate()
	{
	}
	public void sortoder(int i )
	{
	
		messageoder = i;
		// Each slot sits 1.8 units below the one before it: slot 0 is at y 3.8 and slot 2 at y
		// 0.2.
		transform.localPosition = new Vector3 (-5.9f, 3.8f-1.8f * (i) , -1f);

	}
	public void init(string id, string text, int number)
	{
		transform.FindChild ("to").GetComponent<TextMesh> ().text = id;
		messagenumber = number;

		// The button child is renamed to the message number, for example "7", so after this it is
		// no longer found under the name "button".
		transform.FindChild ("button").name = (number).ToString ();
		servicemessage = text;

		if (text.Equals ("11")) 
		{
			if(CNetWork.Instance.lanague.Equals("EN"))
			{
				message = "You've got a surprise key.";
			}
			else if(CNetWork.Instance.lanague.Equals("KO"))
			{
				message = "키가 도착 하였씁니다.";
			}
			else
			{
				message = "You've got a surprise key.";
			}
			transform.FindChild("message").GetComponent<TextMesh>().text = message;
		}
		else if(text.Equals ("12"))
		{
			if(CNetWork.Instance.lanague.Equals("EN"))
			{
				message = "You've got a surprise box.";
			}
			else if(CNetWork.Instance.lanague.Equals("KO"))
			{
				message = "깜짝박스를 선물하였습니다.";
			}
			else if(CNetWork.Instance.lanague.Equals("DE"))
			{
				message = "Du hast eine \nÜberraschungskiste";
			}
			else if(CNetWork.Instance.lanague.Equals("FR"))
			{
				message = "Vous avez envoyé\n une Boîte Surprise.";
			}
			else if(CNetWork.Instance.lanague.Equals("RU"))
			{
				message = "Вы отправили коробку\n с сюрпризом.";
			}
			else if(CNetWork.Instance.lanague.Equals("PT"))
			{
				message = "Enviou uma caixa de surpresa.";
			}
			else if(CNetWork.Instance.lanague.Equals("ZH"))
			{
				message = "送出了惊喜礼物箱。";
			}
			else if(CNetWork.Instance.lanague.Equals("JA"))
			{
				message = "サプライズプレゼントを送りました。";
			}
			else
			{
				message = "You've got a surprise box.";
			}
			transform.FindChild("message").GetComponent<TextMesh>().text = message;
		}
		else
		{
			transform.FindChild("message").GetComponent<TextMesh>().text = text;
		}

	}
}
