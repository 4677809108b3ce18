/*
 * Tutorial trigger: on player contact it sets the player's istutorialpause to trigget_attribute
 * and shows its "body" child. The children named "1", "2" and so on under body/object/step are
 * then removed one at a time by nextStep, and isEmptyStep reports once none are left.
 */
using UnityEngine;

public class CEventOBjectTrigger : MonoBehaviour {
    public int trigget_attribute;
    int step = 1;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider coll) {
        if(coll.tag.Equals("Player"))
        {
            GameObject.Find("Player").GetComponent<CCharacterController>().istutorialpause = trigget_attribute;
            // Odd attribute values also move the body to a fixed world position before it is
            // shown.
            if (trigget_attribute % 2 == 1)//3,1이면 데굴데굴
            {
                transform.FindChild("body").position = new Vector3(96.48f, 119.5f, 6f);
            }
            transform.FindChild("body").gameObject.SetActive(true);
        }
    }

    public void nextStep()
    {
        // Destroy takes effect after the current frame, so the count below still includes the
        // child just removed; above 1 means a next step remains to be shown.
        Destroy(transform.FindChild("body").FindChild("object").FindChild("step").FindChild(step.ToString()).gameObject);

        if(transform.FindChild("body").FindChild("object").FindChild("step").childCount >1)
        {
            step++;
            transform.FindChild("body").FindChild("object").FindChild("step").FindChild(step.ToString()).gameObject.SetActive(true);
        }
    }

    public bool isEmptyStep()
    {
        bool result = false;
        // Counts the children actually left, so it turns true only after the last destroyed step
        // is gone.
        if(transform.FindChild("body").FindChild("object").FindChild("step").childCount <= 0)
        {
            result = true;
        }

        return result;
    }
    void OnCollisionEnter(Collision coll) {
        Debug.Log( coll.transform.tag);
        if (coll.transform.tag.Equals("Player")) {
            GameObject.Find("Player").GetComponent<CCharacterController>().istutorialpause = trigget_attribute;
            transform.FindChild("body").gameObject.SetActive(true);
            
            // Attribute values above 2 also clear the conveyor belt through the main camera's
            // CMainOpenScene.
            if(trigget_attribute > 2)
            {
                Camera.main.GetComponent<CMainOpenScene>().clearconveyorbelt();
            }
        }
    }

}
