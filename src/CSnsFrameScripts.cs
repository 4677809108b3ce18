using UnityEngine;

/// <summary>
/// A friend row of the friends ranking: children name, distance and rank (TextMesh), with the
/// rank's gold, silver and bronze medals.
/// </summary>
public class CSnsFrameScripts : MonoBehaviour {
	public string id;

	public void Init(string fid, string name, int distance, int diecount){
		id = fid;
		transform.FindChild("name").GetComponent<TextMesh>().text = name;
		transform.FindChild("distance").GetComponent<TextMesh>().text = distance + " ( " + diecount + " )";
	}

	/// <summary>
	/// Takes the row's 0-based place in the sorted list; ranks 1 to 3 get their medal.
	/// </summary>
	public void setRank(int i){
		Transform rank = transform.FindChild("rank");
		rank.GetComponent<TextMesh>().text = (i + 1).ToString();
		rank.FindChild("gold").gameObject.SetActive(i == 0);
		rank.FindChild("silver").gameObject.SetActive(i == 1);
		rank.FindChild("bronze").gameObject.SetActive(i == 2);
	}
}
