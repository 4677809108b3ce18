/*
 * Turns a Fire1 release into a scene change: a ray from the child Uicam camera through the mouse
 * picks the hit object, and that object's name selects the level.
 */
using UnityEngine;

public class CMainScene : MonoBehaviour {

	protected Ray ray;
	protected RaycastHit hit;

	// Use this for initialization
	void Start () {
		
	}

	AsyncOperation async;
	// Update is called once per frame
	void Update () {

		if (Input.GetButtonUp ("Fire1"))
		{
			ray = transform.FindChild ("Uicam").camera.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit))
			{
				if(hit.transform.name.Equals("OpenScene"))
				{
					Application.LoadLevel(2);
					
				}
				else if(hit.transform.name.Equals("Tutorial"))
				{
					Application.LoadLevel(1);
				}
			}
		}




	}
}
