/*
 * Base class for switch-driven robot behaviours. It holds shared inspector settings plus animation
 * clips and their states, and leaves on, off and isOn for subclasses to implement.
 */
using UnityEngine;

public abstract class CTriggerRobot : MonoBehaviour
{

    public float speed = 1;
    public float motionspeed = 1;
    public Vector3 direction;
    public Vector2 startpostion;
    protected AnimationClip idle;
    protected AnimationClip attack;
    protected AnimationClip poweron;
    protected AnimationClip poweroff;

    public AnimationState attackstate;
    protected AnimationState idlestate;
    protected AnimationState poweronstate;
    protected AnimationState poweroffstate;

    protected AnimationState animationstate;



    public int state;
    public bool isauto;
    public bool isrally;
    public int repeatcount = 1;

    protected double starttime = 0;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Subclasses receive the switch colour as a string, the same way CTriggerConstruct does.
    /// </summary>
    public abstract void on(string switchcolor);
    public abstract void off(string switchcolor);
    public abstract bool isOn();
}
