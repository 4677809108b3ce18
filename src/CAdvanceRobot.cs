using UnityEngine;

public class CAdvanceRobot : MonoBehaviour
{
    AnimationClip idle;
    AnimationClip attack;
    AnimationClip poweron;
    AnimationClip poweroff;
    AnimationState attackstate;
    AnimationState idlestate;
    AnimationState poweronstate;
    AnimationState poweroffstate;
    /// <summary>
    /// The state whose name Update checks to decide which clip has just finished; it is not always
    /// the clip that is actually playing.
    /// </summary>
    public AnimationState animationstate;
    bool isactive;
    /// <summary>
    /// 0 waits for power-on, 1 loops between idle and attack, and 2 is powered off; Update has no
    /// branch for 2.
    /// </summary>
    int state;
    GameObject rtorch;
    GameObject ltorch;
    int attackcount;
    // Use this for initialization
	void Start ()
    {
        idle = animation.GetClip("Idle");
        attack = animation.GetClip("Attack");
        poweron = animation.GetClip("PowerOn");
        poweroff = animation.GetClip("PowerOff");

        animationstate = animation["PowerOn"];
        poweronstate = animation["PowerOn"];
        poweroffstate = animation["PowerOff"];
        attackstate = animation["Attack"];
        idlestate = animation["Idle"];
        state = 0;

        // Torch effects are found by a fixed bone path, so renaming any bone in that chain breaks
        // Start.
        rtorch = this.transform.FindChild("Bip01").FindChild("Bip01 Pelvis").FindChild("Bip01 Spine").FindChild("Bip01 R Clavicle").FindChild("Bip01 R UpperArm").FindChild("Bip01 R Forearm").FindChild("Bip01 R Hand").FindChild("Fx_CG_Torch_Blazing").gameObject;
        ltorch = this.transform.FindChild("Bip01").FindChild("Bip01 Pelvis").FindChild("Bip01 Spine").FindChild("Bip01 L Clavicle").FindChild("Bip01 L UpperArm").FindChild("Bip01 L Forearm").FindChild("Bip01 L Hand").FindChild("Fx_CG_Torch_Blazing").gameObject;
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if(isactive)
        {
            if(state == 0)
            {
                // Moves to the idle/attack loop only after the power-on clip has stopped playing.
                if(animationstate.name.Equals("PowerOn") && !animation.isPlaying)
                {
                    state = 1;
                    animationstate = idlestate;
                    this.animation.clip = idle;
                    animation.Play();
                }
            }
            else if(state == 1)
            {
                if(animationstate.name.Equals("Idle") && !animation.isPlaying)
                {

                    animationstate = attackstate;
                    this.animation.clip = attack;
                    animation.Play();

                    rtorch.particleSystem.Play();
                    ltorch.particleSystem.Play();
                    rtorch.GetComponent<BoxCollider>().enabled = true;
                    ltorch.GetComponent<BoxCollider>().enabled = true;
                    // Counts attacks started in this activation.
                    attackcount += 1;
                }
                else if (animationstate.name.Equals("Attack") && !animation.isPlaying)
                {
                    animationstate = idlestate;
                    this.animation.clip = idle;
                    animation.Play();

                    rtorch.particleSystem.Stop();
                    ltorch.particleSystem.Stop();
                    rtorch.GetComponent<BoxCollider>().enabled = false;
                    ltorch.GetComponent<BoxCollider>().enabled = false;

                    // The count reaches 5 when the fifth attack ends, and 5 > 4, so each
                    // activation runs five attacks before shutting down.
                    if(attackcount > 4)
                    {
                        isactive = false;
                        this.transform.root.FindChild("Body").GetComponent<CArcadeBottom>().wait();

                        BoxCollider[] colliders = this.GetComponentsInChildren<BoxCollider>();
                        for (int i = 0; i < colliders.Length; i++)
                        {
                            colliders[i].enabled = false;
                        }

                        attackcount = 0;
                    }
                }
            }
        }
	}
    public  void setactive()
    {
        isactive = true;
        // Does not start a clip itself; state 0 advances as soon as no animation is playing.
        animationstate = poweronstate;
        state = 0;

        BoxCollider[] colliders = this.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }
    }
    public bool getactive()
    {
        return isactive;
    }
    void OnCollisionEnter(Collision coll)
    {
        if (coll.transform.GetComponent<CFireReset>() != null)
        {
            this.animation.clip = poweroff;
            animation.Play();
            isactive = false;
            animationstate = poweroffstate;
            state = 2;

            rtorch.particleSystem.Stop();
            ltorch.particleSystem.Stop();
            rtorch.GetComponent<BoxCollider>().enabled = false;
            ltorch.GetComponent<BoxCollider>().enabled = false;
            isactive = false;
            this.transform.root.FindChild("Body").GetComponent<CArcadeBottom>().wait();

            BoxCollider[] colliders = this.GetComponentsInChildren<BoxCollider>();
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = false;
            }

            attackcount = 0;

            // Pushes the colliding object up and forward before the platform loses a hit point.
            coll.rigidbody.AddForce(0, 200, 500);
            this.transform.root.FindChild("Body").GetComponent<CArcadeBottom>().hit();
        }
    }
}
