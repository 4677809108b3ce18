/*
 * Drives a tutorial panel of numbered pages. left and right page through the children of
 * "tutorials", named "0", "1" and so on, by hiding the current page and showing the next. Update
 * keeps the "t_leftside" and "t_rightside" arrows matched to the index and slides the panel
 * between a shown and a hidden height. activity and close only flip isactive, and the slide itself
 * happens one unit per frame in Update.
 */
using UnityEngine;

public class CStartTutorialControll : MonoBehaviour {
	bool isactive = false;
	int index = 0; 

	// Use this for initialization
	void Start () {	
	    
	}
	
	// Update is called once per frame
	void Update () {
		// On the first page only the left arrow is hidden. The middle branch re-shows an arrow
		// hidden earlier, for example the right one after stepping back from the last page.
		if(index == 0)
		{
			if(transform.FindChild("t_leftside").gameObject.activeInHierarchy)
			{
				transform.FindChild("t_leftside").gameObject.SetActive(false);
			}
		}
		else if(index >= transform.FindChild("tutorials").childCount-1)
		{
			if(transform.FindChild("t_rightside").gameObject.activeInHierarchy)
			{
				transform.FindChild("t_rightside").gameObject.SetActive(false);
			}
		}
		else
		{	
			if(!transform.FindChild("t_leftside").gameObject.activeInHierarchy)
			{
				transform.FindChild("t_leftside").gameObject.SetActive(true);
			}
			if(!transform.FindChild("t_rightside").gameObject.activeInHierarchy)
			{
				transform.FindChild("t_rightside").gameObject.SetActive(true);
			}
		}
		if(isactive)
		{
			// Rises one unit per frame, then snaps to exactly 42.2 once it overshoots; from 41.5
			// it goes to 42.5 and is set back to 42.2 on the next frame.
			if(this.transform.position.y < 42.2f)
				this.transform.position += Vector3.up;
			else if(this.transform.position.y > 42.2f)
				this.transform.position = new Vector3(-56.36659f,42.2f,21);
		}
		else
		{
			if(this.transform.position.y > 30)
				this.transform.position += Vector3.down;
			else if(this.transform.position.y < 30)
				this.transform.position = new Vector3(-56.36659f,30,21);
		}
	}

	public void left()
	{
		this.transform.FindChild("tutorials").FindChild(index.ToString()).gameObject.SetActive(false);
		index--;

		if(index == 0 && transform.FindChild("t_leftside").gameObject.activeInHierarchy)
		{
			transform.FindChild("t_leftside").gameObject.SetActive(false);
		}
		this.transform.FindChild("tutorials").FindChild(index.ToString()).gameObject.SetActive(true);	
	}

	public void right()
	{
		this.transform.FindChild("tutorials").FindChild(index.ToString()).gameObject.SetActive(false);
		index++;
		if(index >= transform.FindChild("tutorials").childCount-1 && transform.FindChild("t_rightside").gameObject.activeInHierarchy)
		{
			transform.FindChild("t_rightside").gameObject.SetActive(false);
		}
		this.transform.FindChild("tutorials").FindChild(index.ToString()).gameObject.SetActive(true);
	}

	public void activity ()
	{
		this.isactive = true;
	}

	public void close()
	{
		this.isactive = false;

	}
}
