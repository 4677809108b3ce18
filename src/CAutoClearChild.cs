using UnityEngine;

public class CAutoClearChild : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Destroys this object once the Electric1 particles stop. An Electric1 child with a
        // particle system must exist.
        if (!this.transform.FindChild("Electric1").particleSystem.isPlaying)
        {
            Destroy(this.gameObject);
        }
	}
}
