/*
 * Runs one enemy that waits until the player comes within set x and y ranges, then turns, fixes
 * its z at 6 and runs along x until a fall-off trigger, the distance check in LateUpdate or
 * bounceout removes it. Update handles fly/land switching for chasers, then shadow placement, then
 * pauses read from shared singletons, then either the waiting-phase activation checks or the
 * time-scaled run step. Knock-downs come from hitdown, flopedown or a heavy body landing on it,
 * and touching the player starts Attack; both states hold it still in Update until their clip
 * ends. It also creates a UI navigation marker linked to this enemy.
 */
using UnityEngine;
using System;

public class CEnemyA2Controller : CEnemyParents {
    public float startspeed;
    /// <summary>
    /// Fixed slots: 0 Idle, 1 Attack, 2 Run, 3 Flopdown, 4 Fly. Checks such as !ani[3].enabled and
    /// !ani[1].enabled read "not knocked down" and "not attacking" from these states.
    /// </summary>
    private AnimationState[] ani = new AnimationState[5];
    protected Ray ray;
    protected RaycastHit hit;
    private Ray downpoint;
    private Ray uppoint;
    private RaycastHit downhit;
    private RaycastHit uphit;
    /// <summary>
    /// Time of the previous Update in milliseconds (Ticks / 10000); the run step scales its
    /// distance by the milliseconds elapsed since this value.
    /// </summary>
    private double starttime;
    private double gentime;
    /// <summary>
    /// Last ground height given to the shadow, reused when the shadow ray hits the fall-off object
    /// or nothing.
    /// </summary>
    private float prevshadow;
    GameObject player;
    AnimationClip downclip;
    AnimationClip attackclip;
    AnimationState anistate;
    GameObject shadow;
    GameObject flypoint;
    GameObject navy;
    /// <summary>
    /// outvector is the unit step and targetvector the goal point set by bounceout; Update moves by
    /// outvector each frame while isout is set.
    /// </summary>
    Vector3 outvector;
    Vector3 targetvector;
    double motionreset;
    bool isendmotion;
    //A2 추격추가
    public bool isjump;
    /// <summary>
    /// Its sign picks which activation branch can fire, and it multiplies the run step, so with a
    /// positive speed, -1 moves toward +x.
    /// </summary>
    public int direction = -1; 
    public float removedistance = 4f;
    public float activedistance = 10f;
    public float distlength_y = 5f;
    public bool isactive = false;
    bool isout = false;
    bool isfly = false;
    public bool ischaser;
    /// <summary>
    /// x distance at which the alert sound and emoticon fire, and the gap the player must keep for
    /// the non-option activation branches.
    /// </summary>
    int actdist = 4;
    public bool isoption;
    Vector3 p;
    GameObject emoticon; 
    void Start () {
        ani[0] = animation["Idle"];
        ani[1] = animation["Attack"];
        ani[2] = animation["Run"];
        ani[3] = animation["Flopdown"];
        ani[4] = animation["Fly"];
        downclip = animation.GetClip("Flopdown");
        attackclip = animation.GetClip("Attack");

        anistate = ani[0];
        // Slows the Run clip for slow enemies; for example speed 0.008 multiplies the Run clip
        // speed by 0.4.
        if (speed <= 0.01f) {
            ani[2].speed *= speed / 0.02f;
        }
   
        animation.Play("Idle");
        player = GameObject.Find("Player");
        shadow = transform.FindChild("Shadow").gameObject;
        flypoint = transform.FindChild("FlyPoint").gameObject;
        downpoint.direction = Vector3.down;
        uppoint.direction = Vector3.up;
        ray.origin = transform.position;
        ray.direction = Vector3.down;
        transform.FindChild("Fx_CG_TraceDust").gameObject.SetActive(false);
        resetpos = transform.position;
        //네비사진을 열어준다
        navy = Instantiate(GameObject.Find("UI").transform.FindChild("other").gameObject) as GameObject;
        navy.transform.parent = GameObject.Find("UI").transform;
        navy.GetComponent<CDisplayNavy>().targetLink(gameObject);
        navy.SetActive(true);
        //저장 위치를 가져옴
        CSaveDisplay[] savedisplays = (CSaveDisplay[])FindObjectsOfType(typeof(CSaveDisplay));
        float sp = player.transform.position.x;
        int savenumber = -1;
        float ep = 0;
        for (int i = 0; i < savedisplays.Length; i++) {
            if (savedisplays[i].saveNumber == CNetWork.Instance.savenumber + 1) {
                savenumber = i;
            }
        }

        CGameEndPoint endpoint = (CGameEndPoint)FindObjectOfType(typeof(CGameEndPoint));
        ep = endpoint.transform.position.x;
        // Gives the marker the level span, from the start x held by CUVAni to the x of the end
        // point object.
        navy.GetComponent<CDisplayNavy>().setdistance(CUVAni.Instance.startposx,ep);

        AudioSource[] audios = GetComponents<AudioSource>();
        // Mutes every AudioSource on this object when sound is off. Later code uses index 0 for
        // the running loop, 1 for the alert and 2 for the knock-down, so at least three must
        // exist.
        if (!CNetWork.Instance.sound)
        {
            for (int i = 0; i < audios.Length; i++)
            {
                audios[i].mute = true;
            }
        }
    }

    /// <summary>
    /// Every frame does these steps in order: fly/land handling, shadow placement, pause checks,
    /// then movement. Any pause sets isstop, which skips movement but still refreshes starttime.
    /// </summary>
    void Update () {
        // Keeps the first non-zero speed so a landing after a jump can restore it; it turns with
        // speed, so the restored speed keeps the way the enemy faces.
        if (startspeed == 0f )
        {
            startspeed = speed;
        }

        if(navy == null)
        {
            navy = Instantiate(GameObject.Find("UI").transform.FindChild("other").gameObject) as GameObject;
            navy.transform.parent = GameObject.Find("UI").transform;
            navy.GetComponent<CDisplayNavy>().targetLink(gameObject);
            navy.SetActive(true);
            //저장 위치를 가져옴
            CSaveDisplay[] savedisplays = (CSaveDisplay[])FindObjectsOfType(typeof(CSaveDisplay));
            float sp = player.transform.position.x;
            int savenumber = -1;
            float ep = 0;
            for (int i = 0; i < savedisplays.Length; i++)
            {
                if (savedisplays[i].saveNumber == CNetWork.Instance.savenumber + 1)
                {
                    savenumber = i;
                }
            }

            CGameEndPoint endpoint = (CGameEndPoint)FindObjectOfType(typeof(CGameEndPoint));
            ep = endpoint.transform.position.x;
            navy.GetComponent<CDisplayNavy>().setdistance(CUVAni.Instance.startposx, ep);
        }

        if (player == null) {
            player = GameObject.Find("Player");
        }
        // A grounded chaser casts down from FlyPoint; if the first thing below is the fall-off
        // object it switches to Fly, turns kinematic so physics no longer moves it, and rises one
        // unit.
        if (ischaser && !isfly) {
            downpoint.origin = flypoint.transform.position;
            uppoint.origin = flypoint.transform.position;
            if (Physics.Raycast(downpoint, out downhit)) {
                if (downhit.transform.name.Equals("falloff")) {
                    animation.Play("Fly");
                    rigidbody.isKinematic = true;
                    isfly = true;
                    transform.position += Vector3.up;
                }
            }
        }
        else if (ischaser && isfly ) {
            downpoint.origin = transform.position;
            if (Physics.Raycast(downpoint, out downhit)) {
                if (!downhit.transform.name.Equals("falloff")) {
                    anistate = ani[2];
                    animation.Play("Run");
                    AudioSource[] audiolist = GetComponents<AudioSource>();
                    audiolist[0].Play();

                    rigidbody.isKinematic = false;
                    isfly = false;
                    transform.position += Vector3.up * (downhit.distance+0.5f);
                }
            }
        }
        // Only a running enemy places its shadow: 0.01 above whatever the ray from ShadowPoint
        // hits, keeping the old height over the fall-off object or empty space. A hit on the
        // player leaves the shadow where it was.
        if (isactive) {
            ray.origin = transform.FindChild("ShadowPoint").position;
            if (Physics.Raycast(ray, out hit)) {
                if (!hit.transform.tag.Equals("Player")&&!hit.transform.name.Equals("falloff")) {
                    shadow.transform.position = new Vector3(transform.position.x, hit.point.y + 0.01f, transform.position.z);
                    prevshadow = hit.point.y + 0.01f;
                }
                else if (hit.transform.name.Equals("falloff")) {
                    shadow.transform.position = new Vector3(transform.position.x, prevshadow, transform.position.z);
                }
            }
            else {
                shadow.transform.position = new Vector3(transform.position.x, prevshadow, transform.position.z);
            }
        }
        //아이템 먹을동안멈춤
        bool isstop= false;
        // While CUVAni reports it is not done, movement pauses and the running sound stops.
        if (!CUVAni.Instance.isdone) {
            isstop = true;
            AudioSource[] audiolist = GetComponents<AudioSource>();
            audiolist[0].Stop();
            starttime = System.DateTime.Now.Ticks/10000;
        }
        //세이브 끝나면 멈춤
        if (CReloadScripts.Instance.isendstage) {
            isstop = true;
            AudioSource[] audiolist = GetComponents<AudioSource>();
            audiolist[0].Stop();
        }
        // After bounceout it climbs by one unit per frame toward the target; once within 30 units,
        // physics and gravity take over, and it stays paused either way.
        if (isout) {
            AudioSource[] audiolist = GetComponents<AudioSource>();
            audiolist[0].Stop();
            if (Vector3.Distance(transform.position, targetvector) <= 30f) {
                rigidbody.isKinematic = false;
                rigidbody.useGravity = true;
            }
            else {
                transform.position += outvector;
            }
            isstop = true;
        }
        // It stays still until the knock-down clip ends, then goes back to running once no pause
        // above holds it.
        bool paused = isstop;
        if (anistate.name.Equals("Flopdown")) {
            isstop = true;
            transform.FindChild("Fx_CG_TraceDust").gameObject.SetActive(false);
            if (!paused && !animation.isPlaying) {
                animation.Play("Run");
                AudioSource[] audiolist = GetComponents<AudioSource>();
                audiolist[0].Play();
                anistate = ani[2];
                isstop = false;
            }
        }
        if (anistate.name.Equals("Attack")) {
            isstop = true;
            if (!paused && !animation.isPlaying) {
                animation.Play("Run");
                AudioSource[] audiolist = GetComponents<AudioSource>();
                audiolist[0].Play();
                anistate = ani[2];
                isstop = false;
                Quaternion quat;
                quat = new Quaternion();
                quat.eulerAngles = new Vector3(270f, 90f, 0f);
                transform.FindChild("Dummy01").FindChild("Bip01").FindChild("Bip01 Pelvis").localRotation = quat;
            }
        }

        // Reached only when no pause, knock-down or attack holds it; restarts the running sound if
        // it went quiet.
        if (!isstop) {
            
            if (anistate.name.Equals("Run"))
            {
                AudioSource[] audiolist = GetComponents<AudioSource>();
                if (!audiolist[0].isPlaying)
                {
                    audiolist[0].Play();
                }
            }
            //자동이동
            if (!isactive) {
                //로테이션
                if (Mathf.Abs(player.transform.position.x - transform.position.x) <= removedistance) {
                    transform.LookAt(new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z));
                }
                //sound
                if (Mathf.Abs(player.transform.position.x - transform.position.x) <= actdist) {
                    if (Mathf.Abs(player.transform.position.y - transform.position.y) <= distlength_y) {
                        if (!transform.FindChild("emoticon").gameObject.activeInHierarchy) {
                            AudioSource[] audiolist = GetComponents<AudioSource>();
                            audiolist[1].Play();
                            transform.FindChild("emoticon").gameObject.SetActive(true);
                            if (emoticon == null) {
                                emoticon = Instantiate(GameObject.Find("enemy_emoticon")) as GameObject;
                            }
                            emoticon.GetComponent<CEmotion>().enabled = true;
                            emoticon.GetComponent<CEmotion>().init(2, transform.FindChild("emoticon").gameObject);
                        }
                    }
                }
                //오른쪽으로 대기하고있을때
                if (isoption) {
                    if (Mathf.Abs(player.transform.position.x - transform.position.x) < activedistance && !ani[3].enabled && direction > 0) {
                        if (Mathf.Abs(player.transform.position.y - transform.position.y) <= distlength_y) {
                            if (emoticon == null) {
                                transform.FindChild("emoticon").gameObject.SetActive(true);
                                emoticon = Instantiate(GameObject.Find("enemy_emoticon")) as GameObject;
                                emoticon.GetComponent<CEmotion>().enabled = true;
                                emoticon.GetComponent<CEmotion>().init(2, transform.FindChild("emoticon").gameObject);
                            }
                            emoticon.SetActive(true);
                            emoticon.GetComponent<CEmotion>().init(0);
                            transform.rotation = new Quaternion();
                            isactive = true;
                            speed *= -1;
                            startspeed *= -1;
                            if(navy !=null)
                            {
                                navy.GetComponent<CDisplayNavy>().setActive();
                            }
                            //z값만 고정
                            transform.position = new Vector3(transform.position.x, transform.position.y, 6f);
                            transform.Rotate(0, 90, 0);
                            animation.Play("Run");
                            AudioSource[] audiolist = GetComponents<AudioSource>();
                            audiolist[0].Play();
                            anistate = ani[2];
                        }
                    }
                }

                //왼쪽으로 대기하고있을때
                if (isoption) {
                    if (Mathf.Abs(player.transform.position.x - transform.position.x) < activedistance && !ani[3].enabled && direction < 0) {
                        if (Mathf.Abs(player.transform.position.y - transform.position.y) <= distlength_y) {
                            if (emoticon == null) {
                                transform.FindChild("emoticon").gameObject.SetActive(true);
                                emoticon = Instantiate(GameObject.Find("enemy_emoticon")) as GameObject;
                                emoticon.GetComponent<CEmotion>().enabled = true;
                                emoticon.GetComponent<CEmotion>().init(2, transform.FindChild("emoticon").gameObject);
                            }
                            emoticon.SetActive(true);
                            emoticon.GetComponent<CEmotion>().init(0);
                            transform.rotation = new Quaternion();
                            isactive = true;
                            speed *= -1;
                            startspeed *= -1;
                            //z값만 고정
                            transform.position = new Vector3(transform.position.x, transform.position.y, 6f);
                            if (navy != null) {
                                navy.GetComponent<CDisplayNavy>().setActive();
                            }
                            transform.Rotate(0, -90, 0);
                            animation.Play("Run");
                            AudioSource[] audiolist = GetComponents<AudioSource>();
                            audiolist[0].Play();
                            anistate = ani[2];
                        }
                    }
                }




                //오른쪽에서 대기하고있을때
                if (player.transform.position.x <= transform.position.x-actdist) {
                    if (Mathf.Abs(player.transform.position.x - transform.position.x) < activedistance) {
                        if (Mathf.Abs(player.transform.position.x - transform.position.x) < removedistance) {
                            if (Mathf.Abs(player.transform.position.y - transform.position.y) <= distlength_y && !ani[3].enabled && direction >0) {
                                if (emoticon == null) {
                                    transform.FindChild("emoticon").gameObject.SetActive(true);
                                    emoticon = Instantiate(GameObject.Find("enemy_emoticon")) as GameObject;
                                    emoticon.GetComponent<CEmotion>().enabled = true;
                                    emoticon.GetComponent<CEmotion>().init(2, transform.FindChild("emoticon").gameObject);
                                }
                                emoticon.SetActive(true);
                                emoticon.GetComponent<CEmotion>().init(0);
                                transform.rotation = new Quaternion();
                                isactive = true;
                                if(navy !=null)
                                {
                                    navy.GetComponent<CDisplayNavy>().setActive();
                                }
                                //z값만 고정
                                transform.position = new Vector3(resetpos.x, resetpos.y, 6f);
                                transform.Rotate(0, -90, 0);
                                animation.Play("Run");
                                AudioSource[] audiolist = GetComponents<AudioSource>();
                                audiolist[0].Play();
                                anistate = ani[2];
                            }
                        }
                    }
                }
                //왼쪽에서 대기하고있을때
                if (player.transform.position.x >= transform.position.x+actdist) {
                    if (Mathf.Abs(player.transform.position.x - transform.position.x) < activedistance) {
                        if (Mathf.Abs(player.transform.position.x - transform.position.x) < removedistance) {
                            if (Mathf.Abs(player.transform.position.y - transform.position.y) <= distlength_y && !ani[3].enabled && direction < 0) {
                                if (emoticon == null) {
                                    transform.FindChild("emoticon").gameObject.SetActive(true);
                                    emoticon = Instantiate(GameObject.Find("enemy_emoticon")) as GameObject;
                                    emoticon.GetComponent<CEmotion>().enabled = true;
                                    emoticon.GetComponent<CEmotion>().init(2, transform.FindChild("emoticon").gameObject);
                                }
                                emoticon.SetActive(true);
                                emoticon.GetComponent<CEmotion>().init(0);
                                transform.rotation = new Quaternion();
                                isactive = true;
                                if (navy != null)
                                {
                                    navy.GetComponent<CDisplayNavy>().setActive();
                                }
                                //z값만 고정
                                transform.position = new Vector3(resetpos.x, resetpos.y, 6f);
                                transform.Rotate(0, 90, 0);
                                animation.Play("Run");
                                AudioSource[] audiolist = GetComponents<AudioSource>();
                                audiolist[0].Play();
                                anistate = ani[2];
                            }
                        }
                    }
                }
                // The dust effect stays off while waiting and is turned on once running.
                transform.FindChild("Fx_CG_TraceDust").gameObject.SetActive(false);
            }
            //앞으로 돌진중일 때
            else {
                
                if (!transform.FindChild("Fx_CG_TraceDust").gameObject.activeInHierarchy) {
                    transform.FindChild("Fx_CG_TraceDust").gameObject.SetActive(true);
                }
                // During the player's fever, a positive speed with the player to the right, or a
                // negative speed with the player to the left, flips speed and startspeed and turns
                // the body to match.
                if (player.GetComponent<CCharacterController>().isfeaver) {
                    if (speed > 0f) {
                        if (player.transform.position.x > transform.position.x) {
                            speed *= -1;
                            startspeed *= -1;
                            transform.rotation = new Quaternion();
                            transform.Rotate(0, 90, 0);
                        }
                    }
                    else if (speed < 0f) {
                        if (player.transform.position.x < transform.position.x) {
                            speed *= -1;
                            startspeed *= -1;
                            transform.rotation = new Quaternion();
                            transform.Rotate(0, -90, 0);
                        }
                    }
                }

                //어느방향이든 같은거리 가게
                transform.position += Vector3.left * direction * speed * (float)(System.DateTime.Now.Ticks/10000 - starttime)*(0.075f+CLevelScripts.Instance.level*0.03f);
            }
        }
        // Refreshed on every frame, paused ones included, so time spent paused is never added to
        // the next run step.
        starttime = System.DateTime.Now.Ticks/10000;
    }

    void LateUpdate() {
        if (isactive) {
            // A running non-chaser that gets removedistance or more from the player on x, while
            // the player is not in fever, is replaced by a fall-off explosion clone and destroyed.
            if (Mathf.Abs(player.transform.position.x - transform.position.x) >= removedistance&&!ischaser && !player.GetComponent<CCharacterController>().isfeaver) {
                GameObject gameobj = Instantiate(GameObject.Find("UI").transform.FindChild("falloff explosion").gameObject) as GameObject;
                gameobj.transform.position = transform.position;
                gameobj.SetActive(true);
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Knocks the enemy down from outside. Setting anistate to Flopdown makes Update hold it still
    /// until the clip ends. It shows the emoticon in mode 1, adds spark and dizziness effects at
    /// head height that CDestroyTimer removes, swaps the running sound for source 2, and vibrates
    /// if vibration is on.
    /// </summary>
    public void hitdown() {
        if (emoticon == null) {
            transform.FindChild("emoticon").gameObject.SetActive(true);
            if (emoticon == null) {
                emoticon = Instantiate(GameObject.Find("enemy_emoticon")) as GameObject;
            }
            emoticon.GetComponent<CEmotion>().enabled = true;
            emoticon.GetComponent<CEmotion>().init(1, transform.FindChild("emoticon").gameObject);
        }
        emoticon.GetComponent<CEmotion>().init(1);
        animation.clip = downclip;
        animation.Play();
        anistate = ani[3];
        GameObject gameobj = Instantiate(GameObject.Find("GameEffectCommon").transform.FindChild("FX_CG_ItemDropHit_Spark").gameObject) as GameObject;
        gameobj.transform.parent = transform;
        gameobj.SetActive(true);
        gameobj.transform.localPosition = new Vector3(0, 2f, .2f);
        gameobj.AddComponent<CDestroyTimer>();
        GameObject dizziness = Instantiate(GameObject.Find("GameEffectCommon").transform.FindChild("Fx_CG_Dizziness").gameObject) as GameObject;
        dizziness.transform.parent = transform;
        dizziness.SetActive(true);
        dizziness.transform.localPosition = new Vector3(0, 2f, .18f);
        dizziness.AddComponent<CDestroyTimer>();

        AudioSource[] audiolist = GetComponents<AudioSource>();

         audiolist[0].Stop();
         audiolist[2].Play();

        if (CNetWork.Instance.vibe)
        {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Any contact ends a jump and puts back the speed saved in startspeed.
    /// </summary>
    void OnCollisionEnter(Collision coll) {
        //뒤집힐때
        if(isjump)
        {
            isjump = false;
            speed = startspeed;
        }
        if (coll.rigidbody) {
            if (!coll.rigidbody.isKinematic) {
                
                //튕겨나가는 조건
                if (coll.transform.position.y > transform.position.y + 1f && !ani[3].enabled && coll.rigidbody.mass > 3f) {
                    
                    if (emoticon == null) {
                        transform.FindChild("emoticon").gameObject.SetActive(true);
                        if (emoticon == null) {
                            emoticon = Instantiate(GameObject.Find("enemy_emoticon")) as GameObject;
                        }
                        emoticon.GetComponent<CEmotion>().enabled = true;
                        emoticon.GetComponent<CEmotion>().init(1, transform.FindChild("emoticon").gameObject);
                    }
                    emoticon.GetComponent<CEmotion>().init(1);
                    animation.clip = downclip;
                    animation.Play();
                    anistate = ani[3];
                    GameObject gameobj = Instantiate(GameObject.Find("GameEffectCommon").transform.FindChild("FX_CG_ItemDropHit_Spark").gameObject) as GameObject;
                    gameobj.transform.parent = transform;
                    gameobj.SetActive(true);
                    gameobj.transform.localPosition = new Vector3(0, 2f, .2f);
                    gameobj.AddComponent<CDestroyTimer>();
                    GameObject dizziness = Instantiate(GameObject.Find("GameEffectCommon").transform.FindChild("Fx_CG_Dizziness").gameObject) as GameObject;
                    dizziness.transform.parent = transform;
                    dizziness.SetActive(true);
                    dizziness.transform.localPosition = new Vector3(0, 2f, .18f);
                    dizziness.AddComponent<CDestroyTimer>(); 

                    AudioSource[] audiolist = GetComponents<AudioSource>();

                    audiolist[0].Stop();
                    audiolist[2].Play();

                   

                    // Pushes the body away on x toward whichever side it is on, plus 2000 up and
                    // 2000 on z.
                    if (coll.transform.position.x > transform.position.x) {
                        coll.rigidbody.AddForce(2000, 2000, 2000);
                    }
                    else {
                        coll.rigidbody.AddForce(-2000, 2000, 2000);
                    }
                    if(CNetWork.Instance.vibe)
                    {
                        Handheld.Vibrate();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same knock-down animation switch as hitdown, without effects, sound or vibration.
    /// </summary>
    public void flopedown() {
        animation.clip = downclip;
        animation.Play();
        anistate = ani[3];
    }

    void OnCollisionStay(Collision coll) {
    }

    void OnTriggerEnter(Collider coll) {
        //Attack
        if (isactive && coll.tag.Equals("Player")&&!ani[1].enabled) {
            animation.clip = attackclip;
            animation.Play();
            AudioSource[] audiolist = GetComponents<AudioSource>();
            
            audiolist[0].Stop();
            anistate = ani[1];
        }
        //떨어짐
        if (coll.name.Equals("falloff")&&!ischaser) {
            GameObject gameobj = Instantiate(GameObject.Find("UI").transform.FindChild("falloff explosion").gameObject) as GameObject;
            gameobj.transform.position = transform.position;
            gameobj.SetActive(true);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Sends the enemy up toward the camera: it turns 180 degrees, aims at a point over its own x
    /// at the camera's height plus one and the camera's z, and turns off physics. From then on
    /// Update drives it through the isout branch.
    /// </summary>
    public override void bounceout() {
        transform.rotation = new Quaternion();
        transform.Rotate(0, 180, 0);
        isout = true;
        targetvector.x = transform.position.x;
        targetvector.y = Camera.main.transform.position.y + 1f;
        targetvector.z = Camera.main.transform.position.z;
        outvector = Vector3.Normalize(targetvector - transform.position);
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
    }
}
