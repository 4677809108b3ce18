/*
 * Drag-scrolls a list vertically. A Fire1 press right of world x -51.68 in the Uicam view starts a
 * drag. Each frame the list moves by 1.5 times the pointer's world y change, until release or
 * cancel. It scrolls only with more than four children, kept between local y 0 and (childCount -
 * 5) * 1.8.
 */
using UnityEngine;

public class CScrollScripts : MonoBehaviour {
	private float prev;
	private bool ispick;
	private Transform thistrans;
	private float x;
	// Use this for initialization
	void Start () {
		thistrans = this.transform;
		x = this.transform.localPosition.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown ("Fire1")) {
			if(GetWorldMousePosition().x>-51.68f)
			{
				ispick = true;
				prev = GetWorldMousePosition().y;
			}
		}

		if (Input.GetButtonUp ("Fire1")) {
			ispick=false;
		}

		if (ispick) {
			if(thistrans.childCount>4)
			{
				if(prev - GetWorldMousePosition().y <0){
					// With 8 children the upper limit is (8 - 5) * 1.8 = 5.4; a move past it snaps
					// back to that limit on the next frame.
					if(thistrans.localPosition.y<(thistrans.childCount-5)*1.8f)
					{
						thistrans.position += (GetWorldMousePosition().y - prev)*Vector3.up*1.5f;
					}else{
						thistrans.localPosition = new Vector3(x,(thistrans.childCount-5)*1.8f,0);
					}
				}else if(prev - GetWorldMousePosition().y >0)
				{
					if(thistrans.localPosition.y>0)
					{
						thistrans.position += (GetWorldMousePosition().y - prev)*Vector3.up*1.5f;
					}else{
						thistrans.localPosition = new Vector3(x,0,0);
					}
				}
			}
			// prev updates on every dragging frame, so each move uses only that frame's pointer
			// change.
			prev = GetWorldMousePosition().y;
		}
	}

	public void cancel()
	{
		ispick = false;
	}

	private Vector3 GetMousePosition()
	{
		if(Input.touchCount>0)
		{
			// The first touch takes precedence over the mouse.
			return (Vector3)Input.GetTouch(0).position;
		}
		return Input.mousePosition;
	}

	private Vector3 GetWorldMousePosition()
	{
		Vector3 pos=GetMousePosition();
		// Depth 50 puts the point 50 units in front of Uicam.
		return GameObject.Find ("Uicam").camera.ScreenToWorldPoint (new Vector3 (pos.x, pos.y, 50));
	}
}
