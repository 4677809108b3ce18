/*
 * Keeps a unit's start position and a cloned recall robonoid; on alive it swaps the unit for its
 * sibling Runaway animation and drops the robonoid near the player.
 */
using UnityEngine;

public class CDeadorAllive : MonoBehaviour {

	// Use this for initialization
	Vector3 startpos;
	Vector3 startrot;
	GameObject robonoid;

	public bool isallive = true;
	void Start () {
		startpos = transform.position;
		startrot = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);

		if (GameObject.Find ("Item_Recall_Robonoid") != null) {
			robonoid = Instantiate(GameObject.Find ("Item_Recall_Robonoid")) as GameObject;
			robonoid.name = "Item_Recall_Robonoid";
		}
	}

	// Update is called once per frame
	void Update () {
		bool ispause = false;

		if(!CUVAni.Instance.isdone){
			ispause =true;
		}

		if(!ispause){
			
		}
	}

	public void alive(){
		if(isallive){
			transform.parent.FindChild("Runaway").gameObject.SetActive(true);
			transform.parent.FindChild("Runaway").position = transform.position;
			transform.parent.FindChild("Runaway").animation.Play();
			gameObject.SetActive(false);
			// Placed 2 units behind the player along gamedir, so with gamedir 1 at player x minus
			// 2, and 5 units above at z 6; robonoid is null if no original existed at Start.
			robonoid.transform.position = new Vector3(GameObject.Find("Player").transform.position.x - 2 * GameObject.Find("Player").GetComponent<CCharacterController>().gamedir,
			                                          GameObject.Find("Player").transform.position.y + 5,
			                                          6);
			robonoid.rigidbody.isKinematic = false;
			transform.root.audio.Play();
		}
	}

	void reset(){
		transform.position = startpos;
		rigidbody.isKinematic = true;
	}
}
