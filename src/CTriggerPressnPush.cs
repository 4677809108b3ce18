/*
 * Drives a press that rests at the top, falls with growing speed, hits an "endpoint" trigger,
 * climbs back at steady speed to a "startpoint" trigger, and waits again. Update moves it
 * according to dir.y: zero means resting, negative means falling and positive means rising. The
 * two trigger callbacks flip between these states and restart the millisecond timer. At the bottom
 * the press can catch the player and then carry it through the isdirecting movement. Collisions
 * during the impact shove nearby bodies.
 */
using UnityEngine;
using System;
public class CTriggerPressnPush : CTriggerConstruct
{

    /// <summary>
    /// True from entering the endpoint trigger until leaving it. Only during that window do
    /// collisions shove enemies and other bodies.
    /// </summary>
    private bool ispushed = false;
    private bool ison = false;
    public bool ispush = false;
    private Vector3 dir;
    /// <summary>
    /// Current fall step. It grows by constgravity each falling frame and is cleared at the
    /// endpoint.
    /// </summary>
    private float gravity = 0;
    /// <summary>
    /// Drops left. The press stays at rest once it reaches zero.
    /// </summary>
    private int repeatc;
    /// <summary>
    /// Set when the press catches the player. Update then adds movement along dir every frame,
    /// regardless of ison or the cutscene check.
    /// </summary>
    public bool isdirecting;
    private bool isonplayer;
    public float constgravity = 0.0098f;

    // Use this for initialization
    void Start()
    {
        // The timestamp is in milliseconds, since a DateTime tick is 100 nanoseconds. The
        // three-second wait in Update uses the same unit.
        timestamp = System.DateTime.Now.Ticks / 10000;
        ison = isauto;
        dir = direction;
        repeatc = repeatcount;
    }
    // Update is called once per frame
    void Update()
    {
        bool cutscene = false;
        if (!CUVAni.Instance.isdone)
        {
            cutscene = true;
        }
        // Level index 1 ignores the cutscene flag, so there the press runs even while CUVAni is
        // unfinished.
        if (Application.loadedLevel == 1)
        {
            cutscene = false;
        }
        if (!cutscene)
        {
            if (ison)
            {
                // Three seconds after the last timer restart, a resting press with drops left
                // starts to fall.
                if (System.DateTime.Now.Ticks / 10000 - timestamp > 3000 && (dir.y == 0) && repeatc > 0)
                {
                    dir.y = -1;
                }
                if (dir.y < 0)
                {
                    // The fall accelerates. With constgravity 0.0098 the first three frames move
                    // 0.0098, 0.0196 and 0.0294 times dir, 0.0588 in total.
                    gravity += constgravity;
                    transform.localPosition += dir * gravity;
                }
                else if (dir.y > 0)
                {
                    // Rising is at a steady speed * 0.01 per frame until the startpoint trigger
                    // stops it.
                    transform.localPosition += dir * speed * 0.01f;
                }
            }
            else
            {
                // When not on, the whole dir vector is added to the world position each frame at
                // speed * 0.01.
                transform.position += dir * speed * 0.01f;
            }
        }
        if (isdirecting)
        {
            transform.position += dir * speed * 0.015f;
        }
    }
    private void reset()
    {
        transform.localPosition = new Vector3(startpostion.x, startpostion.y, 0);
        transform.parent.FindChild("Switch_UI").gameObject.SetActive(false);
        timestamp = System.DateTime.Now.Ticks / 10000;
        ison = isauto;
        dir = direction;
        repeatc = repeatcount;
    }
    public override bool isOn()
    {
        return ison;
    }
    public override void on(string switchcolor)
    {
        // A switch can turn the press on or off only while it rests with dir.y at zero; off below
        // acts at any time.
        if (dir.y == 0)
        {
            if (switchcolor.Equals("Blue"))
            {
                ison = true;
            }
            if (switchcolor.Equals("Red"))
            {
                ison = false;
            }
        }
    }
    public override void off(string switchcolor)
    {
        if (switchcolor.Equals("Blue"))
        {
            ison = false;
        }
        if (switchcolor.Equals("Red"))
        {
            ison = false;
        }
    }
    void OnCollisionEnter(Collision coll)
    {
        // Enemies are knocked 10000 along x, away from the press's x. Other bodies with a
        // rigidbody, apart from the player and background boxes, are pushed 10000 along +z.
        if (ispushed)
        {
            if (coll.transform.tag.Equals("BackgoundBox"))
            {

            }
            else if (coll.transform.tag.Equals("Enemy"))
            {
                if (coll.transform.position.x > transform.position.x)
                {
                    coll.transform.rigidbody.AddForce(10000, 0, 0);
                }
                else if (coll.transform.position.x < transform.position.x)
                {
                    coll.transform.rigidbody.AddForce(-10000, 0, 0);
                }
            }
            else if (!coll.transform.tag.Equals("Player"))
            {
                if (coll.rigidbody)
                {
                    coll.rigidbody.AddForce(0, 0, 10000);
                }
            }
        }
    }
    void OnCollisionStay(Collision coll)
    {
        if (coll.transform.tag.Equals("Player"))
        {
            // A player within 4 units vertically is nudged with a force of 50 away from the press
            // along x. A player at exactly the press's x gets no force.
            if (Mathf.Abs(GameObject.Find("Player").transform.position.y - transform.position.y) <= 4)
            {
                if (GameObject.Find("Player").transform.position.x > transform.position.x)
                {
                    GameObject.Find("Player").rigidbody.AddForce(50, 0, 0);
                }
                else if (GameObject.Find("Player").transform.position.x < transform.position.x)
                {
                    GameObject.Find("Player").rigidbody.AddForce(-50, 0, 0);
                }
            }
        }
	}
    void OnTriggerExit(Collider coll)
    {
        if (coll.name.Equals("endpoint"))
        {
            ispushed = false;
        }
    }
    void OnTriggerEnter(Collider coll)
    {

        if (coll.name.Equals("endpoint"))
        {
            // Reaching the bottom turns the press round: the timer restarts, the press heads
            // upward, the fall step is cleared and the sound plays.
            timestamp = System.DateTime.Now.Ticks / 10000;
            dir.y = 1;
            gravity = 0;

            // Counts of 900 or more are never decremented, so such a press keeps cycling.
            if (repeatcount < 900)
            {
                repeatc--;
            }
            ispushed = true;
            audio.Play();
            // When the root is tilted no more than 10 degrees about x, a player within 0.5 in x, 5
            // in y and 0.7 in z who is not in isfeaver is caught. The player is made kinematic,
            // handed to this press through the controller fields and swapped to the pressed model.
            // The press then stops its own cycle and carries the player through isdirecting.
            if ((Mathf.Abs(Mathf.DeltaAngle(0, transform.root.rotation.eulerAngles.x)) <= 10))
            {
                if (GameObject.Find("Player") != null)
                {
                    if (Mathf.Abs(GameObject.Find("Player").transform.position.x - transform.position.x) <= 0.5f)
                    {
                        if (Mathf.Abs(GameObject.Find("Player").transform.position.y - transform.position.y) <= 5)
                        {
                            if (Mathf.Abs(GameObject.Find("Player").transform.position.z - transform.position.z) <= 0.7f)
                            {
                                if (!GameObject.Find("Player").GetComponent<CCharacterController>().isfeaver)
                                {
                                    GameObject.Find("Player").rigidbody.isKinematic = true;
                                    isdirecting = true;
                                    ison = false;
                                    GameObject.Find("Player").GetComponent<CCharacterController>().reset = true;
                                    GameObject.Find("Player").GetComponent<CCharacterController>().directstate = 1;
                                    GameObject.Find("Player").GetComponent<CCharacterController>().pusher = gameObject;

                                    GameObject.Find("Player").transform.FindChild("Unit_RobotA01").gameObject.SetActive(false);
                                    GameObject.Find("Player").transform.FindChild("Shadow").gameObject.SetActive(false);
                                    GameObject.Find("Player").transform.FindChild("Dummy01").gameObject.SetActive(false);
                                    GameObject.Find("Player").transform.FindChild("Unit_RobotA01_Pressed").gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // On a tilted press, the player is instead moved 2 units along its local x if its
                // z is not greater than the endpoint's.
                if (Mathf.Abs(GameObject.Find("Player").transform.position.x - transform.position.x) <= 0.5f)
                {
                    if (Mathf.Abs(GameObject.Find("Player").transform.position.y - transform.position.y) <= 5)
                    {
                        if (GameObject.Find("Player").transform.position.z <= coll.transform.position.z)
                        {
                            if (!GameObject.Find("Player").GetComponent<CCharacterController>().isfeaver)
                            {
                                GameObject.Find("Player").transform.Translate(2, 0, 0);
                            }
                        }
                    }
                }
            }
        }
        if (coll.name.Equals("startpoint"))
        {
            // Reaching the top parks the press and restarts the three-second wait, and any
            // isdirecting movement ends here.
            dir.y = 0;
            timestamp = System.DateTime.Now.Ticks / 10000;
            if (isdirecting)
            {
                isdirecting = false;
            }
        }
    }
}
