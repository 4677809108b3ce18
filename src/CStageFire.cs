/*
 * Moves this object up in small steps and then sideways, with its child particle emitters on only
 * while it is raised. Every 100 ms it climbs until its local y reaches 1.8. After that it moves
 * away from local x = 0 until it has covered 2 units sideways. A "Drop_Ice" hit drops the object
 * back to local y -0.5 and switches the emitters off, so the climb starts again.
 */
using UnityEngine;

public class CStageFire : MonoBehaviour {

    /// <summary>
    /// True once the child emitters are on. It keeps Update from re-enabling them every frame, and
    /// the ice hit clears it so they can come back on.
    /// </summary>
    private bool isemit;
    private double timer;
    private float movex;
    public float speed = 0.001f;

	// Use this for initialization
	void Start () {
        // Ticks / 10000 is milliseconds, so the 100 in Update allows at most one step per 100 ms
        // at any frame rate.
        timer = System.DateTime.Now.Ticks/10000;

        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).particleEmitter.emit = false;

	}
	
	// Update is called once per frame
	void Update () {
        if (System.DateTime.Now.Ticks / 10000 - timer > 100)
        {
            if (transform.localPosition.y < 1.8f)
                transform.position += Vector3.up * speed;
            else
            {
                if (movex < 2f)
                {
                    if (transform.localPosition.x > 0)
                        transform.position += Vector3.right * speed;
                    else if (transform.localPosition.x < 0)
                        transform.position -= Vector3.right * speed;

                    // movex grows even when local x is exactly 0 and no move happens. With speed
                    // 0.001 the sideways phase ends after 2000 steps.
                    movex += speed;
                }
            }

            timer = System.DateTime.Now.Ticks / 10000;
        }

        if (this.transform.position.y > 0.1f && !isemit)
        {
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).particleEmitter.emit = true;

            isemit = true;
        }
	}

    void OnTriggerEnter(Collider coll)
    {
        if (coll.transform.name.Equals("Drop_Ice"))
        {
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).particleEmitter.emit = false;

            isemit = false;

            transform.localPosition = new Vector3(transform.localPosition.x, -0.5f, 0);
            Destroy(coll.gameObject);
        }
        else if (coll.transform.tag.Equals("Player"))
        {
            // Touching the player sets the reset flag on the "Player" controller. The player
            // object itself is not destroyed.
            GameObject.Find("Player").GetComponent<CCharacterController>().reset = true;
        }
        else
        {
            if (!coll.transform.tag.Equals("BackgoundBox"))
            {
                if (!coll.transform.name.Equals("Drop_Coke"))
                    Destroy(coll.gameObject);
            }
        }
    }
}
