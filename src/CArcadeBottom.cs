/*
 * Drives the platform that carries the robot. In state 0 it sinks by speed every frame. Touching
 * "downline" moves it to a random x taken from the root's "position" children, then waits waittime
 * seconds and rises (state 1). Touching "upline" stops it (state 2) and activates the robot; the
 * robot's wait sends it back to state 0. Movement is frozen while CUVAni is not done, and the
 * whole root is hidden once hitpoint drops to 0.
 */
using UnityEngine;

public class CArcadeBottom : MonoBehaviour
{
    public float speed = 0.02f;
    Vector3[] randompos;
    Vector3 dir;
    int state;
    public float waittime = 3f;
    long starttime;

    long timer;
    public int hitpoint = 1;
    // Use this for initialization
	void Start ()
    {
        randompos = new Vector3[this.transform.root.FindChild("position").childCount];
        dir = Vector3.down;
        // Ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds.
        starttime = System.DateTime.Now.Ticks / 10000;

        for (int i = 0; i < randompos.Length; i++)
        {
            randompos[i] = this.transform.root.FindChild("position").GetChild(i).transform.position;
        }
	}
	
	// Update is called once per frame
    void Update()
    {
        bool ispause = false;
        if(!CUVAni.Instance.isdone)
        {
            ispause = true;
        }
        if(!ispause)
        {
            if(hitpoint <= 0)
            {
                this.transform.root.gameObject.SetActive(false);
            }
            if(state == 0)
            {
                this.transform.position = this.transform.position + dir * speed;
            }
            else if(state == 1)
            {
                if(timer>0)
                {
                    // Subtracts the milliseconds since the previous frame; for example, waittime 3
                    // gives 3000 ms of delay before rising.
                    timer -= System.DateTime.Now.Ticks / 10000 - starttime;
                }
                else
                {
                    this.transform.position = this.transform.position + dir * speed;
                }
            }
        }
        // Reset every frame, paused or not, so time spent paused is not taken off the timer.
        starttime = System.DateTime.Now.Ticks / 10000;
    }
    public void hit()
    {
        hitpoint--;
    }
    public void wait()
    {
        state = 0;
        dir = Vector3.down;
    }
	void OnTriggerStay(Collider coll)
    {
        if(coll.transform.name.Equals("downline") && state == 0)
        {
            timer = (long)(waittime * 1000);
            state = 1;
            dir = Vector3.up;

            int r = Random.Range(0, this.transform.root.FindChild("position").childCount);
            this.transform.position = new Vector3(randompos[r].x,this.transform.position.y,this.transform.position.z);
        }
        if (coll.transform.name.Equals("upline") && state == 1)
        {
            state = 2;
            this.transform.FindChild("TiggerRobot").FindChild("Body").GetComponent<CAdvanceRobot>().setactive();
            dir = Vector3.zero;
        }
    }
}
