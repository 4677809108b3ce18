using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An item generator area (Item_Generator/AreaN, sized by its BoxCollider2D): the scripted items
/// go first, then weighted picks by chanceoffset, one every generateTime seconds at most.
/// </summary>
public class CItemGenArea : MonoBehaviour {
	public float generateTime;
	/// <summary>
	/// Icon names under UI/Icons; an empty entry skips one spawn.
	/// </summary>
	public List<string> items = new List<string>();
	/// <summary>
	/// Weight of each item index.
	/// </summary>
	public List<int> chanceoffset = new List<int>();
}
