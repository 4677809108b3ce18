/*
 * Controls an elevator stop light. While moving, it pulses its material grey between 0 and 0.6 in
 * steps of 0.1 per frame. Each entering collider that is not tagged Player is destroyed. While
 * stops remain, an entry pauses the parent CAutoMovingElevator and restarts the colour at 0.6. The
 * colour then climbs bluish by 0.0001 per frame, about 4000 frames to reach 1, before resuming. An
 * entry during the pause resumes at once.
 */
using UnityEngine;

public class CAuto_ElevatorOnOff : MonoBehaviour {
    bool onoff;
    public int triggercount;
    int count;
    float color = 0.6f;
    bool ismoving = true;
	// Use this for initialization
	void Start () 
	{
	    
	}
	
	// Update is called once per frame
	void Update () 
	{
        // count is refilled from triggercount whenever it reaches zero, so with a positive
        // triggercount the hide branch in OnTriggerEnter is not reached after the next frame.
        if (count == 0 && triggercount > 0)
        {
            count = triggercount;
        }
        if (ismoving)
        {
            if (onoff)
            {
                if (color < 0.6f)
                {
                    color += 0.1f;
                }
                else
                {
                    onoff = false;
                }
            }
            else
            {
                if (color > 0.0f)
                {
                    color -= 0.1f;
                }
                else
                {
                    onoff = true;
                }
            }
            GetComponent<MeshRenderer>().material.color = new Color(color, color, color,1);
        }
        else
        {
            if (color < 1)
            {
                color += 0.0001f;
            }
            else
            {
                ismoving = true;
                this.transform.parent.GetComponent<CAutoMovingElevator>().resume();
            }
            GetComponent<MeshRenderer>().material.color = new Color(color, color,1,1);
            renderer.material.SetColor("_OutlineColor", new Color(color, color, 1, 1));

        }
	}
    void OnTriggerEnter(Collider coll)
    {
        if(!coll.tag.Equals("Player"))
        {
            Destroy(coll.gameObject);
        }
        if (count > 0)
        {
            if (ismoving)
            {
                this.transform.parent.GetComponent<CAutoMovingElevator>().pause();
                ismoving = false;
                color = 0.6f;
                count--;
            }
            else
            {
                this.transform.parent.GetComponent<CAutoMovingElevator>().resume();
                ismoving = true;
            }
        }
        else
        {
            // Reached while count is 0, which stays so when triggercount is not positive.
            this.gameObject.SetActive(false);
        }
    }
}
