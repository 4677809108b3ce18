/*
 * Toggle button clicked through rays from the Uicam camera. While it is not in action, its overlay
 * pulses from transparent to opaque. A press on it plays its sound and, if the stage-select UI is
 * not active, picks it and enlarges it. Moving off it or releasing shrinks it back. Releasing
 * while the ray hits a collider toggles actionable or actiondisable on the root CUIAnimation for
 * uinumber below 10. For any other uinumber it resets to the active look and closes the submenu.
 */
using UnityEngine;

public class CBtn_ArrowScript : CUIInterface {
	
	private bool isaction = false;

	private Transform tran;

	public int uinumber;

	private GameObject overlay;

	private GameObject active;

	private GameObject disable;

	private float alpha = 0;

	// Use this for initialization
	void Start () {
			active = transform.FindChild("active").gameObject;
			disable = transform.FindChild("disable").gameObject;
			overlay = transform.FindChild("overlay").gameObject;
			overlay.GetComponent<MeshRenderer>().material.color = new Color(0.5f,0.5f,0.5f,alpha);
		tran = transform;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!isaction)
		{
			if(alpha > 1)
			{
				alpha = 0;
			}
			overlay.GetComponent<MeshRenderer>().material.color = new Color(0.5f,0.5f,0.5f,alpha);
			// Alpha rises 0.025 per frame and wraps to 0 once above 1, so one pulse takes about 40
			// frames.
			alpha += 0.025f;
		}

		if(Input.GetButtonDown ("Fire1"))
		{	
			ray = GameObject.Find("Uicam").camera.ScreenPointToRay (Input.mousePosition);
			
			if( Physics.Raycast (ray,out hit))
			{
				if(hit.transform.name.Equals(name))
				{
					// The sound plays on any press on this button, even when the stage-select UI
					// blocks picking it.
					audio.Play();
				}
			}
			
			if( Physics.Raycast (ray,out hit) && hit.transform.name.Equals(name) && !GameObject.Find("UI_StageSelect").GetComponent<CUI_StageSelectScripts>().isactive)
			{
				ispick = true;
				transform.localScale = new Vector3(3,3,1);
			}
		}
		
		if(ispick)
		{ 	
			ray = GameObject.Find("Uicam").camera.ScreenPointToRay (Input.mousePosition);
			
			if( Physics.Raycast (ray,out hit))
			{
				// Leaving the button cancels the pick, but the release check below still runs in
				// the same frame.
				if(!hit.transform.name.Equals(name))
				{
					transform.localScale = new Vector3(2.5f,2.5f,1);
					ispick = false;
				}
			}
			else
			{
				transform.localScale = new Vector3(2.5f,2.5f,1);
				ispick = false;
			}
			
			if(Input.GetButtonUp("Fire1"))
			{
				transform.localScale = new Vector3(2.5f,2.5f,1);
				ispick = false;
				ray = GameObject.Find("Uicam").camera.ScreenPointToRay (Input.mousePosition);

				if(Physics.Raycast (ray,out hit))
				{
					if(uinumber < 10)
					{
					if(!isaction)
					{
						// isaction decides which call is made, so it must stay in step with
						// CUIAnimation. Setting it here stops the overlay pulse.
						tran.root.GetComponent<CUIAnimation>().actionable(uinumber);

						isaction = true;
						active.SetActive(false);
						overlay.SetActive(false);
						disable.SetActive(true);
					}
					else
						{
						tran.root.GetComponent<CUIAnimation>().actiondisable(uinumber);
						
						isaction = false;
						active.SetActive(true);				
						overlay.SetActive(true);
						disable.SetActive(false);					
					}
				}
				else
				{
						isaction = false;
						active.SetActive(true);				
						overlay.SetActive(true);
						disable.SetActive(false);	
						GameObject.Find("UI_SubMenu").GetComponent<CUI_SubMenu>().closemenu();
					}
				}
			}

		}

	}

	public override void btn_down ()
	{

	}

	public override void btn_cancel ()
	{
	
	}
	/// <summary>
	/// Enters the action state without calling CUIAnimation or swapping visuals, so the next click
	/// will call actiondisable.
	/// </summary>
	public override void btn_action ()
	{		
		isaction = true;
	}
}
