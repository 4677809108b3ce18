/*
 * Records an achievement when the player reaches this trigger, and shows the "effect" child when
 * the player collides with the body. If the achievement number is not yet in CNetWork's earned
 * list, the local counter is raised. When the game is connected, the number is reported to the
 * server, and a companion achievement may be reported as well. The "trigger" child is then
 * disabled so that later entries do not fire.
 */
using UnityEngine;

public class CAchievementTrigger : MonoBehaviour {
    public string achievementnumber;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	void OnCollisionEnter( Collision coll)
	{
        if (coll.transform.tag.Equals("Player"))
        {
            transform.FindChild("effect").gameObject.SetActive(true);
        }
	}
    void OnTriggerEnter( Collider coll)
    {
        if(coll.tag.Equals("Player"))
        {
            bool isearned = false;
            for (int i = 0; i < CNetWork.Instance.adp.Count; i++)
            {
                // achievementnumber must be a numeric string; it is parsed again on every
                // comparison.
                if (CNetWork.Instance.adp[i].number == long.Parse(achievementnumber))
                {
                    isearned = true;
                }
            }
            if (!isearned)
            {
                CReloadScripts.Instance.archi += 1;
            }
            if (CNetWork.Instance.isConnect())
            {
                // Splitting on "stage" takes the number after it, so "stage12" yields "", "12" and
                // index 1 gives "12".
                string[] stagenames = CNetWork.Instance.stagename.Split(new string[] { "stage" }, System.StringSplitOptions.None);
                CNetWork.Instance.send("req : achi : " + stagenames[1] + " : " + achievementnumber);
                if (CNetWork.Instance.startsavenumber == 0)
                {
                    // For 10000010, dividing by 10000000 gives 1 and the remainder 10 ends in 0.
                    // If there were no deaths, 10000019 is also reported and counted when it is
                    // not yet earned.
                    if (int.Parse(achievementnumber) / 10000000 == 1)
                        if ((int.Parse(achievementnumber) % 10000000) % 10 == 0)
                            if (CReloadScripts.Instance.diecount <= 0)
                            {
                                CNetWork.Instance.send("req : achi : " + stagenames[1] + " : " + (int.Parse(achievementnumber)+9));
                                bool isnodeathearned = false;
                                for (int i = 0; i < CNetWork.Instance.adp.Count; i++)
                                {
                                    if (CNetWork.Instance.adp[i].number == int.Parse(achievementnumber)+9)
                                    {
                                        isnodeathearned = true;
                                    }
                                }
                                if (!isnodeathearned)
                                {
                                    CReloadScripts.Instance.archi += 1;
                                }
                            }
                }
            }
            transform.FindChild("trigger").gameObject.SetActive(false);
        }
    }
}
