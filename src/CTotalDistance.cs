using UnityEngine;

/// <summary>
/// Shows the distance as run distance plus the scene's starting distance, truncated to whole
/// metres.
/// </summary>
public class CTotalDistance : MonoBehaviour
{
	CCharacterController charactor;
	CMainOpenScene mainlogic;
	TextMesh textmesh;
	int dist = 0;
	// Use this for initialization
	void Start ()
	{
		charactor = GameObject.Find("Player").GetComponent<CCharacterController>();
		mainlogic = Camera.main.GetComponent<CMainOpenScene>();
		textmesh = this.GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		dist = (int)(charactor.playdistance + mainlogic.startdistance);
		textmesh.text = dist + " m";
	}
}
