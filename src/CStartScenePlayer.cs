/*
 * Plays a scripted intro sequence keyed by the public step value. Update moves step from 1 to 4
 * using the animation time and the cart's height. It also moves the player during steps 4–6 and 8,
 * and at step 7 carries the player on the Robonoid while a timer fires attacks. OnTriggerStay
 * moves step from 4 to 6 on colliders named "5" and "6", dropping the medium and large objects. At
 * step 7 a collider named "8" spawns a dummy and a random robot. Companions found as "g1" to "g3"
 * are steered by writing their own step fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class CStartScenePlayer : MonoBehaviour {

    public int step;

    public List<CStartsceneEnemy> dummy = new List<CStartsceneEnemy>();
    /// <summary>
    /// These slots are filled in Update as "g1" to "g3" appear. From step 2 onward the code indexes
    /// all three companions, so each must have been found by then.
    /// </summary>
    private CStartsceneEnemy[] companion = new CStartsceneEnemy[3];
    private AnimationState Arrested;

    private Transform carttransform;
    private GameObject medium;
    private GameObject large;
    private GameObject robonoid;
    private GameObject dummies;

    private long timer;

    void Start()
    {
        Arrested = animation["Arrested"];

        // Each object is hidden right after lookup. GameObject.Find returns only active objects,
        // so the reference is kept for re-enabling later.
        if(large==null)
        {
            large = GameObject.Find("6_0");
            large.SetActive(false);
        }
        if (medium == null)
        {
            medium = GameObject.Find("5_1");
            medium.SetActive(false);
        }
        if (robonoid == null)
        {
            robonoid = GameObject.Find("Robonoid");
            robonoid.transform.position = transform.position + Vector3.down * 2;
            robonoid.SetActive(false);
        }
        // The holder of the dummy, f and s templates: looked up once the Robonoid (with its own
        // "dummy" bone) is hidden and before any copy is named "dummy".
        dummies = GameObject.Find("dummy");

        Time.timeScale = 1;
    }

    void Update()
    {
        // These lookups repeat only while a reference is still null, which covers objects that
        // were not found at Start.
        if (large == null)
        {
            large = GameObject.Find("6_0");
            large.SetActive(false);
        }
        if (medium == null)
        {
            medium = GameObject.Find("5_1");
            medium.SetActive(false);
        }
        if (carttransform == null && GameObject.Find("Cart") != null)
        {
            carttransform = GameObject.Find("Cart").transform;
        }
        // A GameObject used as a condition is true when the object exists, through
        // UnityEngine.Object's implicit bool conversion.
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

        if(robonoid == null)
        {
            robonoid = GameObject.Find("Robonoid");
            robonoid.transform.position = transform.position + Vector3.down * 2;
            robonoid.SetActive(false);
        }

        // After step 1 the UI's "upside" panel rises 0.4 per frame. The test reads its local y but
        // the move is applied to its world position.
        if(step > 1 && GameObject.Find("UI")!=null)
        {
            GameObject.Find("UI").GetComponent<CUIAnimation>().isup = true;

            if (GameObject.Find("UI").transform.FindChild("upside").localPosition.y <= 10)
                GameObject.Find("UI").transform.FindChild("upside").position += Vector3.up * 0.4f;
        }
        if (step == 1)
        {
            animation.Play("Arrested");

            step = 2;
        }
        else if (step == 2)
        {
            // The companions start step 3 once "Arrested" is 90% through its clip.
            if (Arrested.normalizedTime >= 0.9f)
            {
                for (int i = 0; i < companion.Length; i++)
                {
                    companion[i].step = 3;
                    // Only the companion whose root is "g3" is moved to z 6 and plays "Attack".
                    if (companion[i].transform.root.name.Equals("g3"))
                    {
                        companion[i].transform.position = new Vector3(companion[i].transform.position.x, companion[i].transform.position.y, 6.0f);
                        companion[i].animation.Play("Attack");
                    }
                }

                step = 3;
            }
        }
        else if (step == 3)
        {
            if (!GameObject.Find("Trigger_Crane2").transform.FindChild("FX_CG_MagneticField").gameObject.activeInHierarchy)
            {
                GameObject.Find("Trigger_Crane2").transform.FindChild("FX_CG_MagneticField").gameObject.SetActive(true);
            }

            // The cart rises 0.1 per frame until it passes y 125. From y 122 upward,
            // companion[2].bounceout is called every frame.
            if (carttransform.position.y >= 122)
            {
                companion[2].bounceout();
            }

            if (carttransform.position.y <= 125)
            {
                carttransform.position += Vector3.up * 0.1f;
            }
            else
            {
                // Euler (0,-90,0) turns the player and the first companion toward the run
                // direction. Steps 4 to 6 then move the player left by 0.08 per frame.
                Quaternion sample;
                sample = new Quaternion();

                sample.eulerAngles = new Vector3(0, -90, 0);

                transform.rotation = sample;
                animation.Play("Player_Run");
                companion[0].transform.rotation = sample;
                companion[0].transform.position = new Vector3(companion[0].transform.position.x, companion[0].transform.position.y, 6.0f);
                companion[0].animation.Play("Run");
                for (int i = 0; i < companion.Length; i++)
                {
                    companion[i].step = 4;
                }

                step = 4;
            }
        }
        else if (step >= 4 && step <= 6)
        {
            transform.position += Vector3.left * 0.08f;
        }
        else if (step == 7)
        {
            // The Robonoid's own active state guards this setup, so the spawn position, the
            // kinematic switch and the timer start happen only once.
            if (!robonoid.activeInHierarchy)
            {
                robonoid.SetActive(true);
                robonoid.animation.Play("Run");
                robonoid.transform.position = new Vector3(companion[1].transform.position.x - 7, 119, 6);

                large.rigidbody.isKinematic = true;
                timer = System.DateTime.Now.Ticks / 10000;
            }

            // Each frame the player is pinned to the "dummy" bone in the Robonoid's skeleton. It
            // therefore rides along as the Robonoid moves right by 0.08.
            transform.position = robonoid.transform.FindChild("Dummy01").FindChild("Bip01").FindChild("Bip01 Pelvis").FindChild("dummy").position;

            robonoid.transform.position += Vector3.right * 0.08f;
            
            // Every 5000 ms a copy of the skill effect is attached and "Attack" plays. If a dummy
            // exists, the first one is bounced out and both dummy lists are cleared.
            if (System.DateTime.Now.Ticks/10000 - timer >= 5000)
            {
                GameObject temp;

                temp = Instantiate(robonoid.transform.FindChild("Fx_CG_Robonoid_Skill").gameObject) as GameObject;
                temp.transform.parent = robonoid.transform;
                temp.transform.localPosition = new Vector3(0.0f, 1.2f, 0.3f);
                temp.SetActive(true);

                robonoid.animation.clip = robonoid.animation.GetClip("Attack");
                robonoid.animation.Play();

                if (dummy.Count > 0)
                {
                    dummy[0].bounceout();
                    companion[0].dummy.Clear();
                    dummy.Clear();
                }

                timer = System.DateTime.Now.Ticks/10000;
            }
            
    
            // Once "Attack" finishes, the clip is set back to "Run". A Play call without a name
            // replays whatever clip is assigned.
            if (robonoid.animation.clip.name.Equals("Attack")&&!robonoid.animation.isPlaying)
            {
                robonoid.animation.clip = robonoid.animation.GetClip("Run");
                robonoid.animation.Play();
            }
        }
        else if (step == 8)
        {
            transform.position += Vector3.left * 0.08f;
            robonoid.transform.position += Vector3.left * 0.2f;
        }
    }

    void OnTriggerStay(Collider coll)
    {
           
        // OnTriggerStay repeats while the overlap lasts. Each branch therefore checks the current
        // step and advances it, and the trigger object is disabled, so the branch runs once.
        if (step == 4 && coll.name.Equals("5"))
        {
            Quaternion sample;
            sample = new Quaternion();

            sample.eulerAngles = new Vector3(0, -90, 0);

            companion[1].transform.rotation = sample;
            companion[1].transform.position = new Vector3(companion[1].transform.position.x, companion[1].transform.position.y, 6.0f);
            companion[1].animation.Play("Run");
            // Only companions 0 and 1 move on to steps 5 and 6; companion 2 stays at step 4.
            for (int i = 0; i < 2; i++)
            {
                companion[i].step = 5;
            }

            step = 5;

            carttransform.rigidbody.isKinematic = false;
            carttransform.rigidbody.useGravity = true;
            
            coll.gameObject.SetActive(false);

            medium.gameObject.SetActive(true);
            medium.rigidbody.isKinematic = false;
            medium.rigidbody.useGravity = true;
        }

        if (step == 5 && coll.name.Equals("6"))
        {
            for (int i = 0; i < 2; i++)
            {
                companion[i].step = 6;
            }

            step = 6;

            coll.gameObject.SetActive(false);

            large.gameObject.SetActive(true);
            large.rigidbody.isKinematic = false;
            large.rigidbody.useGravity = true;
        }

        if (step == 7 && coll.name.Equals("8"))
        {
            for (int i = 0; i < 2; i++)
            {
                companion[i].transform.Rotate(0, 180, 0);
                companion[i].transform.FindChild("enemy_emoticon_f").gameObject.SetActive(false);
                companion[i].transform.FindChild("enemy_emoticon_a").gameObject.SetActive(true);
                companion[i].step = 8;
            }

            GameObject temp;

            // The dummy copy is named "dummy" and added both to this list and to
            // companion[0].dummy.
            temp = Instantiate(dummies.transform.FindChild("dummy").gameObject) as GameObject;
            temp.transform.position = dummies.transform.position;
            temp.transform.Rotate(0, -90, 0);
            temp.name = "dummy";
            dummy.Add(temp.GetComponent<CStartsceneEnemy>());
            temp.GetComponent<CStartsceneEnemy>().step = 8;
            temp.gameObject.SetActive(true);
            temp.animation.Play("Run");

            step = 8;

            int pick;
            // Random.Range with integers excludes the upper bound, so pick is 0–9. Even values
            // clone the "f" template and odd values clone "s". Either way the copy is named
            // "Robot" and placed 2 units left of companion[0].
            pick = Random.Range(0, 10);

            GameObject robot;

            if (pick % 2 == 0)
            {
                robot = Instantiate(dummies.transform.FindChild("f").gameObject) as GameObject;
                robot.transform.position = companion[0].transform.position + Vector3.left * 2;
                robot.transform.Rotate(0, -90, 0);
                robot.transform.animation.Play("Idle");
                robot.name = "Robot";
                robot.GetComponent<CStartsceneEnemy>().step = 8;
                robot.gameObject.SetActive(true);
            }
            else if (pick % 2 == 1)
            {
                robot = Instantiate(dummies.transform.FindChild("s").gameObject) as GameObject;
                robot.transform.position = companion[0].transform.position + Vector3.left * 2;
                robot.transform.Rotate(0, -90, 0);
                robot.transform.animation.Play("Idle");
                robot.name = "Robot";
                robot.GetComponent<CStartsceneEnemy>().step = 8;
                robot.gameObject.SetActive(true);
            }

            companion[0].dummy.Add(temp.GetComponent<CStartsceneEnemy>());

            // The player turns around, plays "Arrested" again and is placed at y 119.3, z 6. The
            // Robonoid turns and plays "TimeOut".
            transform.Rotate(0, 180, 0);
            animation.Play("Arrested");

            transform.position = new Vector3(transform.position.x, 119.3f, 6f);

            robonoid.transform.Rotate(0, 180, 0);
            robonoid.animation.Play("TimeOut");

            System.GC.Collect();
        }
    }

}
