using UnityEngine;

/// <summary>
/// A friend's relay marker on the stage list: named after the friend's id, which its name child
/// (TextMesh) shows.
/// </summary>
public class CRelleyPointFrame : MonoBehaviour {
	public void Init(string id){
		name = id;
		transform.FindChild("name").GetComponent<TextMesh>().text = id;
	}
}
