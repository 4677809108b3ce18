/*
 * Plays a swing sound and shoves whatever touches this blade while the root Body's Attack
 * animation is in a hit window chosen by this object's name. For Lcollider the window is 0.2 to
 * 0.9 of normalized time, and for Rcollider it is 0.5 to 0.95. The Player is pushed up and placed
 * at z 10, and other rigidbodies are pushed up and forward.
 */
using UnityEngine;

public class CBladeColliderScripts : MonoBehaviour {

	private AnimationState state;

	private AudioSource[] ads;

	// Use this for initialization
	void Start () {
		// The state and the audio sources are cached once from the root's child named Body, so
		// that child must exist before Start.
		state = transform.root.FindChild("Body").animation["Attack"];

		ads = transform.root.FindChild("Body").GetComponents<AudioSource>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(state.enabled)
		{
			if(name.Equals("Lcollider") && state.normalizedTime >= 0.2f && state.normalizedTime <= 0.9f)
			{
				// The isPlaying check keeps the sound from restarting every frame of the window.
				if(!ads[0].isPlaying)
					ads[0].Play();
			}

			if(name.Equals("Rcollider") && state.normalizedTime >= 0.5f && state.normalizedTime <= 0.95f)
			 {
				if(!ads[0].isPlaying)
					ads[0].Play();
			 }

		}

	}

	void OnTriggerStay(Collider coll)
	{
		if(state.enabled)
		{
			if(name.Equals("Lcollider") && state.normalizedTime >= 0.2f && state.normalizedTime <= 0.9f)
			{
				if(coll.transform.tag.Equals("Player"))
				{
					// The Player is looked up by object name, not by the collider that was hit.
					GameObject.Find("Player").rigidbody.AddForce(0,100, 0);
					// Only z is overwritten, so x and y stay as they are.
					GameObject.Find("Player").transform.position = new Vector3(GameObject.Find("Player").transform.position.x, GameObject.Find("Player").transform.position.y, 10);

				}
				else if(!coll.transform.tag.Equals("BackgoundBox"))
				{ 
					// Objects tagged BackgoundBox are left alone, and every other non-player
					// collider needs a rigidbody here.
					coll.rigidbody.AddForce(0,50,50);
				}
			}
			else if(name.Equals("Rcollider") && state.normalizedTime >= 0.5f && state.normalizedTime <= 0.95f)
			{
				if(coll.transform.tag.Equals("Player"))
				{
					GameObject.Find("Player").rigidbody.AddForce(0,100, 0);
					GameObject.Find("Player").transform.position = new Vector3(GameObject.Find("Player").transform.position.x, GameObject.Find("Player").transform.position.y, 10);
				}
				else if(!coll.transform.tag.Equals("BackgoundBox"))
				{ 
					coll.rigidbody.AddForce(0,50,50);
				}

			}
		}
	}

	void OnCollisionEnter(Collision coll)
	{
		if(coll.transform.tag.Equals("Player"))
		{
			
		}
	}
}
