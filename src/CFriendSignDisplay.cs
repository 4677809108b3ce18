using UnityEngine;

/// <summary>
/// A friend's distance sign in a stage: placed where the run reaches the friend's distance, showing
/// the name and the distance on its name and distance children (TextMesh).
/// </summary>
public class CFriendSignDisplay : MonoBehaviour {
	/// <summary>
	/// startx is the runner's start x; distances count from the stage's startdistance toward -x.
	/// </summary>
	public void Init(string fid, string name, int distance, float startx){
		float startdistance = Camera.main.GetComponent<CMainOpenScene>().startdistance;
		transform.position = new Vector3(startx - (distance - startdistance), transform.position.y, transform.position.z);
		transform.FindChild("name").GetComponent<TextMesh>().text = name;
		transform.FindChild("distance").GetComponent<TextMesh>().text = distance + " m";
	}
}
