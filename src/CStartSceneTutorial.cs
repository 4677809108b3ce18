/*
 * Shows a one-time, three-page tutorial made of child pages named "0", "1" and "2". Start hides
 * the whole object if CNetWork.Instance.adp already holds an entry with number 100001. Page 0
 * waits for its delayed content and a release, and page 1 waits for the stage-select list to open.
 * On page 2 a release sends that number and adds it to adp, so a later Start skips the tutorial.
 */
using UnityEngine;

public class CStartSceneTutorial : MonoBehaviour {
    private int step;

	// Use this for initialization
	void Start () {
        bool iscleared=false;
        for (int i = 0; i < CNetWork.Instance.adp.Count; i++)
        {
            if (CNetWork.Instance.adp[i].number == 100001)
            {
                iscleared = true;
            }
        }

        if (iscleared)
            gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

        if (step == 0)
        {
            // The "dummy" child hides once the delayed content is active. A release before that
            // point does not advance the page.
            if (transform.FindChild(step.ToString()).FindChild("delayshow").GetChild(0).gameObject.activeInHierarchy)
            {
                transform.FindChild(step.ToString()).FindChild("dummy").gameObject.SetActive(false);
            }

            if (Input.GetButtonUp("Fire1") && transform.FindChild(step.ToString()).FindChild("delayshow").GetChild(0).gameObject.activeInHierarchy)
            {
                transform.FindChild(step.ToString()).gameObject.SetActive(false);
                step = 1;
                transform.FindChild(step.ToString()).gameObject.SetActive(true);
            }
        }
        else if (step == 1)
        {
            if (GameObject.Find("UI_StageSelect").GetComponent<CUI_StageSelectScripts>().isactive)
            {
                transform.FindChild(step.ToString()).gameObject.SetActive(false);
                step = 2;
                transform.FindChild(step.ToString()).gameObject.SetActive(true);
            }
        }
        else if (step == 2)
        {
            if (Input.GetButtonUp("Fire1"))
            {
                transform.FindChild(step.ToString()).gameObject.SetActive(false);
                CNetWork.Instance.send("req : achi : 0 : 100001");
                CNetWork.Instance.adp.Add(new userachievementdata(100001));

                transform.gameObject.SetActive(false);
            }
        }
       
	}
}
