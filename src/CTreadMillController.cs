/*
 * Rotates a highlight around a ring of six numbered child objects each time a blue switch signal
 * arrives. Start works out one, two or three evenly spaced slot numbers from startindex and
 * gathers the ring children, skipping the "ball" and "switchingdir" children. Each blue call then
 * flattens the ring children whose names match the current slots and lights the blue marker on the
 * matching balls and the yellow marker on the rest. It then moves every slot one step forward
 * modulo six. on and off do the same work, so any blue signal advances the pattern by one step.
 */
using UnityEngine;

public class CTreadMillController : CTriggerConstruct
{
	/// <summary>
	/// Slot where the first highlight starts. index[0] takes it as given while the other slots are
	/// taken modulo six, so it should lie in 0 to 5 to match a child name on the first call.
	/// </summary>
	public int startindex;
	/// <summary>
	/// Current slot numbers. Only the first one, two or three entries are used, depending on which
	/// mode flag is set.
	/// </summary>
	int[] index = new int[3];
	/// <summary>
	/// Ring children in hierarchy order, filled in Start. on and off read all six entries by name,
	/// so exactly six such children are expected.
	/// </summary>
	Transform[] childs = new Transform[6];

	/// <summary>
	/// The flags are tested in the order triple, dual, single, so the first set flag wins. With
	/// none set, Start leaves every slot at zero and a switch call changes nothing.
	/// </summary>
	public bool single;
	public bool dual;
	public bool triple;

	// Use this for initialization
	void Start ()
	{
		if(triple)
		{
			// Three slots two apart cover the ring evenly; for example, startindex 5 gives 5, 1
			// and 3.
			index[0] = startindex;
			index[1] = (startindex+2)%6;
			index[2] = (startindex+4)%6;
		}
		else if(dual)
		{
			// Two slots sit opposite each other; for example, startindex 4 gives 4 and 1.
			index[0] = startindex;
			index[1] = (startindex+3)%6;
		}
		else if(single)
		{
			index[0] = startindex;
		}
		// j counts only the kept children, so childs stays packed in hierarchy order even when the
		// skipped children sit between ring children.
		int j = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			if(!transform.GetChild(i).name.Equals("ball")&&
			   !transform.GetChild(i).name.Equals("switchingdir"))
			{
				childs[j] = transform.GetChild(i);
				j++;
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{
	}
	public override bool isOn ()
	{
		// Reports on unconditionally, since the rotation has no off state of its own.
		return true;
	}
	public override void on (string switchcolor)
	{
		// Any colour other than "Blue" is ignored.
		if(switchcolor.Equals("Blue"))
		{
			if(triple)
			{
				for(int i=0;i<childs.Length;i++)
				{
					// Ring children are matched by name against the slot numbers, so they are
					// expected to be named "0" to "5". A matching child gets z scale zero, and
					// every other child gets the same scale on all three axes.
					if(childs[i].name.Equals(index[0].ToString()))
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0);
					}
					else if(childs[i].name.Equals(index[1].ToString()))
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0);
					}
					else if(childs[i].name.Equals(index[2].ToString()))
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0);
					}
					else
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0.7117157f);
					}
					// Balls are taken by position i under the "ball" child and matched by the name
					// "<slot>_ball", independently of which ring child was handled at the same i.
					// The ball container therefore needs at least six children, each with "blue"
					// and "yellow" children.
					if(transform.FindChild("ball").GetChild(i).name.Equals(index[0]+"_ball"))
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(true);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(false);
					}
					else if(transform.FindChild("ball").GetChild(i).name.Equals(index[1]+"_ball"))
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(true);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(false);
					}
					else if(transform.FindChild("ball").GetChild(i).name.Equals(index[2]+"_ball"))
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(true);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(false);
					}
					else
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(false);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(true);
					}
				}
				// The slots advance after drawing, so the first call shows the starting slots.
				// With start 0 in triple mode, slots 0, 2 and 4 are shown and the slots become 1,
				// 3 and 5 for the next call.
				for(int i = 0 ; i < 3 ; i++)
				{
					index[i] = (index[i]+1)%6;
				}
			}
			else if(dual)
			{
				for(int i=0;i<childs.Length;i++)
				{
					if(childs[i].name.Equals(index[0].ToString()))
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0);
					}
					else if(childs[i].name.Equals(index[1].ToString()))
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0);
					}
					else
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0.7117157f);
					}
					if(transform.FindChild("ball").GetChild(i).name.Equals(index[0]+"_ball"))
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(true);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(false);
					}
					else if(transform.FindChild("ball").GetChild(i).name.Equals(index[1]+"_ball"))
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(true);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(false);
					}
					else
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(false);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(true);
					}
				}
				// Dual mode advances only the two slots in use.
				for(int i = 0 ; i < 2 ; i++)
				{
					index[i] = (index[i]+1)%6;
				}
			}
			else if(single)
			{
				for(int i=0;i<childs.Length;i++)
				{
					if(childs[i].name.Equals(index[0].ToString()))
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0);
					}
					else
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0.7117157f);
					}
					if(transform.FindChild("ball").GetChild(i).name.Equals(index[0]+"_ball"))
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(true);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(false);
					}
					else
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(false);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(true);
					}
				}
				// Single mode walks one slot around the ring, wrapping from 5 back to 0.
				index[0] = (index[0]+1)%6;
			}
		}
	}
	/// <summary>
	/// Carries out the same highlight-and-advance step as on, so a blue off signal also moves the
	/// pattern forward rather than restoring it.
	/// </summary>
	public override void off (string switchcolor)
	{
		if(switchcolor.Equals("Blue"))
		{
			if(triple)
			{
				for(int i=0;i<childs.Length;i++)
				{
					if(childs[i].name.Equals(index[0].ToString()))
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0);
					}
					else if(childs[i].name.Equals(index[1].ToString()))
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0);
					}
					else if(childs[i].name.Equals(index[2].ToString()))
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0);
					}
					else
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0.7117157f);
					}
					// Writes the three slot numbers to the log once per ring child, six times per
					// call.
					Debug.Log(index[0]+" "+index[1]+" "+index[2]);
					if(transform.FindChild("ball").GetChild(i).name.Equals(index[0]+"_ball"))
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(true);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(false);
					}
					else if(transform.FindChild("ball").GetChild(i).name.Equals(index[1]+"_ball"))
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(true);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(false);
					}
					else if(transform.FindChild("ball").GetChild(i).name.Equals(index[2]+"_ball"))
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(true);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(false);
					}
					else
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(false);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(true);
					}
				}
				for(int i = 0 ; i < 3 ; i++)
				{
					index[i] = (index[i]+1)%6;
				}
			}
			else if(dual)
			{
				for(int i=0;i<childs.Length;i++)
				{
					if(childs[i].name.Equals(index[0].ToString()))
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0);
					}
					else if(childs[i].name.Equals(index[1].ToString()))
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0);
					}
					else
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0.7117157f);
					}
					if(transform.FindChild("ball").GetChild(i).name.Equals(index[0]+"_ball"))
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(true);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(false);
					}
					else if(transform.FindChild("ball").GetChild(i).name.Equals(index[1]+"_ball"))
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(true);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(false);
					}
					else
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(false);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(true);
					}
				}
				for(int i = 0 ; i < 2 ; i++)
				{
					index[i] = (index[i]+1)%6;
				}
			}
			else if(single)
			{
				for(int i=0;i<childs.Length;i++)
				{
					if(childs[i].name.Equals(index[0].ToString()))
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0);
					}
					else
					{
						childs[i].localScale = new Vector3(0.7117157f,0.7117157f,0.7117157f);
					}
					if(transform.FindChild("ball").GetChild(i).name.Equals(index[0]+"_ball"))
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(true);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(false);
					}
					else
					{
						transform.FindChild("ball").GetChild(i).FindChild("blue").gameObject.SetActive(false);
						transform.FindChild("ball").GetChild(i).FindChild("yellow").gameObject.SetActive(true);
					}
				}
				index[0] = (index[0]+1)%6;
			}
		}
	}
}
