/*
 * Scripted enemy for the start-scene sequence, where each instance's step value picks its
 * per-frame movement. Trigger hits on markers named "1", "7" and "9" push this enemy, its
 * companions g1 to g3, dummy[0] and the Player's CStartScenePlayer to a new step together. Update
 * looks up the player and companions by object name until they are found, so the triggers only
 * work once those objects exist. bounceout launches the enemy toward the camera, after which
 * physics drops it, and it is destroyed once its height reaches 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class CStartsceneEnemy : MonoBehaviour {
    CStartScenePlayer player;
    /// <summary>
    /// Filled by name from g1, g2 and g3. The step-0 trigger walks all three slots, so all three
    /// must be found before it fires.
    /// </summary>
    CStartsceneEnemy[] companion = new CStartsceneEnemy[3];
    public List<CStartsceneEnemy> dummy = new List<CStartsceneEnemy>();
    public int step = 0;
    Vector3 outvector;
    Vector3 targetvector;
    bool isout = false;

    /// <summary>
    /// Holds the emoticon children a, f and q. Update rotates all three every frame, so each must
    /// exist.
    /// </summary>
    private Transform[] emoticons = new Transform[3]; 

	// Use this for initialization
	void Start () {
        emoticons[0] = this.transform.FindChild("enemy_emoticon_a");
        emoticons[1] = this.transform.FindChild("enemy_emoticon_f");
        emoticons[2] = this.transform.FindChild("enemy_emoticon_q");
	}
	
	// Update is called once per frame
	void Update () {
        if(player == null && GameObject.Find("Player") != null)
        {
            player = GameObject.Find("Player").GetComponent<CStartScenePlayer>();
        }
        if (companion[0] == null && GameObject.Find("g1"))
        {
            companion[0] = GameObject.Find("g1").GetComponent<CStartsceneEnemy>();
        }
        if (companion[1] == null && GameObject.Find("g2"))
        {
            companion[1] = GameObject.Find("g2").GetComponent<CStartsceneEnemy>();
        }
        if (companion[2] == null && GameObject.Find("g3"))
        {
            companion[2] = GameObject.Find("g3").GetComponent<CStartsceneEnemy>();
        }
        if(isout)
        {
            // Flight ends within 30 units of the target. Physics is handed back so gravity pulls
            // the enemy down, and the y <= 0 check below then destroys it.
            if(Vector3.Distance(this.transform.position, targetvector) <= 30)
            {
                this.rigidbody.isKinematic = false;
                this.rigidbody.useGravity = true;
            }
            else
            {
                this.transform.position += outvector * 0.6f;
            }
        }
        for (int i = 0; i < 3; i++)
        {
            Quaternion q = Quaternion.identity;
            q.eulerAngles = new Vector3(0, 180, 0);
            // Pins each emoticon to a world rotation of 180° about y, so it keeps facing the same
            // way while the body turns with LookAt or Rotate.
            emoticons[i].rotation = q;
        }
        

        // Within this class step is only assigned 1 or 7; other values arrive through the public
        // field. Steps 1 and 2 add no movement here.
        if (step == 0)
        {
            this.transform.position += Vector3.right * 0.1f;
        }
        else if(step == 3)
        {
            // Turns to face the player on the horizontal plane only, because the target keeps this
            // enemy's own y.
            this.transform.LookAt(new Vector3(player.transform.position.x,this.transform.position.y,player.transform.position.z));
        }
        else if (step == 4)
        {
            if (this.name.Equals("g1"))
            {
                this.transform.position += Vector3.left * 0.002f;
            }
        }
        else if (step == 5)
        {
            if (this.name.Equals("g1"))
            {
                this.transform.position += Vector3.left * 0.02f;
            }
            else
            {
                this.transform.position += Vector3.left * 0.08f;
            }
        }
        else if (step == 6)
        {
            this.transform.position += Vector3.left * 0.08f;
        }
        else if (step == 7)
        {
            if(this.name.Equals("Robot"))
            {
                Destroy(this.gameObject);
                System.GC.Collect();
            }
            this.transform.position += Vector3.right * 0.08f;
        }
        else if(step == 8)
        {
            this.transform.position += Vector3.left * 0.08f;
        }

        if (this.transform.position.y <= 0)
        {
            Destroy(this.gameObject);
            System.GC.Collect();
        }
	}

    void OnTriggerStay(Collider coll)
    {
        if(step == 0)
        {
            // Marker "1" starts the sequence. The companions swap the q emoticon for f and move to
            // step 1 along with the player, and the marker is disabled so it fires once.
            if(coll.name.Equals("1"))
            {
                for (int i = 0; i < companion.Length; i++)
                {
                    companion[i].transform.FindChild("enemy_emoticon_q").gameObject.SetActive(false);
                    companion[i].transform.FindChild("enemy_emoticon_f").gameObject.SetActive(true);
                    companion[i].step = 1;
                }
                player.step = 1;
                coll.gameObject.SetActive(false);
            }
        }

        if(step == 6)
        {
            // Only g1 reacts, so the turnaround happens once even when several enemies touch the
            // marker. Renaming the marker to "9" lets the step-8 branch below match the same
            // collider.
            if(coll.name.Equals("7") && this.name.Equals("g1"))
            {
                for (int i = 0; i < 2; i++)
                {
                    companion[i].transform.Rotate(0, 180, 0);
                    companion[i].transform.FindChild("enemy_emoticon_f").position += Vector3.left;
                    companion[i].step = 7;
                }


                player.step = 7;
                player.animation.Play("Idle");
                Quaternion q = new Quaternion();
                q.eulerAngles = new Vector3(0, 90, 0);
                player.transform.rotation = q;
                // Puts the player 2 units left, at a fixed y of 121 and z of 6, facing 90° about
                // y.
                player.transform.position = new Vector3(player.transform.position.x - 2, 121, 6);

                coll.name = "9";
            }
        }

        if (step == 8)
        {
            // The "9" and "7" branches run the same steps, and both leave the marker named "7".
            if (coll.name.Equals("9") && this.name.Equals("g1"))
            {
                GameObject.Find("Robonoid").transform.Rotate(0, 180, 0);
                GameObject.Find("Robonoid").gameObject.SetActive(false);
                for (int i = 0; i < 2; i++)
                {
                    companion[i].transform.Rotate(0, 180, 0);
                    companion[i].transform.FindChild("enemy_emoticon_f").gameObject.SetActive(true);
                    companion[i].transform.FindChild("enemy_emoticon_a").gameObject.SetActive(false);
                    companion[i].step = 7;
                }

                dummy[0].transform.Rotate(0, 180, 0);
                dummy[0].transform.FindChild("enemy_emoticon_f").gameObject.SetActive(true);
                dummy[0].transform.FindChild("enemy_emoticon_a").gameObject.SetActive(false);
                dummy[0].step = 7;
                // Lines dummy[0] up 5 units left of g2 at z 6; g2 at x 40 puts it at x 35. dummy
                // must hold at least one entry.
                dummy[0].transform.position = new Vector3(companion[1].transform.position.x - 5, dummy[0].transform.position.y, 6);

                player.step = 7;
                player.animation.Play("Idle");
                Quaternion q = new Quaternion();
                q.eulerAngles = new Vector3(0, 90, 0);
                player.transform.rotation = q;
                player.transform.position = new Vector3(player.transform.position.x - 2, 121, 6);

                coll.name = "7";
                System.GC.Collect();
            }
            else if (coll.name.Equals("7") && this.name.Equals("g1"))
            {
                GameObject.Find("Robonoid").transform.Rotate(0, 180, 0);
                GameObject.Find("Robonoid").gameObject.SetActive(false);
                for (int i = 0; i < 2; i++)
                {
                    companion[i].transform.Rotate(0, 180, 0);
                    companion[i].transform.FindChild("enemy_emoticon_f").gameObject.SetActive(true);
                    companion[i].transform.FindChild("enemy_emoticon_a").gameObject.SetActive(false);
                    companion[i].step = 7;
                }

                dummy[0].transform.Rotate(0, 180, 0);
                dummy[0].transform.FindChild("enemy_emoticon_f").gameObject.SetActive(true);
                dummy[0].transform.FindChild("enemy_emoticon_a").gameObject.SetActive(false);
                dummy[0].step = 7;
                dummy[0].transform.position = new Vector3(companion[1].transform.position.x - 5, dummy[0].transform.position.y, 6);

                player.step = 7;
                player.animation.Play("Idle");
                Quaternion q = new Quaternion();
                q.eulerAngles = new Vector3(0, 90, 0);
                player.transform.rotation = q;
                player.transform.position = new Vector3(player.transform.position.x - 2, 121, 6);

                coll.name = "7";
                System.GC.Collect();
            }
        }
    }

    public void bounceout()
    {
        if (!isout)
        {
            Quaternion q = Quaternion.identity;
            q.eulerAngles = new Vector3(0, 180, 0);
            this.transform.rotation = q;

            isout = true;
            // The target keeps this enemy's x and takes the camera's z and a height 1 above the
            // camera. An enemy at (5,0,0) with the camera at (0,10,-20) aims at (5,11,-20), and
            // Update then moves it 0.6 units along outvector per frame.
            targetvector.x = this.transform.position.x;
            targetvector.y = Camera.main.transform.position.y + 1;
            targetvector.z = Camera.main.transform.position.z;
            outvector = Vector3.Normalize(targetvector - this.transform.position);
            // Kinematic with gravity off, so the physics body does not fight the manual flight in
            // Update.
            this.rigidbody.isKinematic = true;
            this.rigidbody.useGravity = false;
        }
    }
}
