/*
 * Save point with a neon sign. Touching it plays the turn-on sprite and reads the stage number
 * that matches this scene and saveNumber. Trigger contact also registers the retry position with
 * CMainOpenScene and sets CUVAni.isdone. Update finds end points once, then clones the UI's
 * savenavy marker, and swaps to the turn-off sprite when the turn-on animation ends.
 */
using UnityEngine;

public class CSaveDisplay : MonoBehaviour {
	private bool isplayer;
	protected Ray ray;
	protected RaycastHit hit;
	public int saveNumber;
	private bool issaveon=true;
	private CStageInfo[] info;
	private string number;
	private bool ischeck;
	private bool iscopy;
	private CGameEndPoint[] endpoints;
	// Use this for initialization
	void Awake () {
	
	}

	void Start () {
		// A save point within 1 unit on x of the player at load is treated as already reached: it
		// shows the turn-off sign, registers its retry position and unpauses.
		if (Mathf.Abs(this.transform.position.x-GameObject.Find("Player").transform.position.x)<=1) {
			this.transform.FindChild("Neon_TurnOff").gameObject.SetActive(true);
			this.transform.FindChild("Neon_TurnOff").GetComponent<Sprite>().isActive = true;
			this.transform.FindChild("Neon_TurnOn").gameObject.SetActive(false);
			this.transform.FindChild("TurnOn_Trigger").gameObject.SetActive(false);
			Camera.main.GetComponent<CMainOpenScene> ().savepoint (this.transform.FindChild ("RetryPosition").position);
			issaveon=false;
			CUVAni.Instance.isdone = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The first Update only collects CGameEndPoint objects. The marker is built on a later
		// frame once a UI object exists, and iscopy limits it to one copy.
		if (!ischeck) {
			ischeck=true;
			endpoints = FindObjectsOfType(typeof(CGameEndPoint)) as CGameEndPoint[];
		} else {
			if(endpoints.Length>0&&!iscopy&&GameObject.Find("UI")!=null)
			{
				// Only the first end point found sets the marker's distance, measured from
				// CUVAni.startposx.
				float endpos = endpoints[0].transform.position.x;
				GameObject navy;
				iscopy=true;
				navy = Instantiate(GameObject.Find("UI").transform.FindChild("savenavy").gameObject) as GameObject;
				navy.GetComponent<CDisplayNavy>().setdistance(CUVAni.Instance.startposx,endpos);
				navy.GetComponent<CDisplayNavy>().targetLink(this.gameObject);
				navy.transform.parent = GameObject.Find("UI").transform;
				navy.SetActive(true);
			}
		}
		// Once the turn-on sprite reaches its last frame, maxFrame - 1, the turn-off sprite
		// replaces it.
		if (this.transform.FindChild ("Neon_TurnOn").gameObject.activeInHierarchy&&this.transform.FindChild ("Neon_TurnOn").GetComponent<Sprite>()._currentFrame>=this.transform.FindChild ("Neon_TurnOn").GetComponent<Sprite>().maxFrame-1) {
			this.transform.FindChild("Neon_TurnOff").gameObject.SetActive(true);
			this.transform.FindChild("Neon_TurnOff").GetComponent<Sprite>().isActive = true;
			this.transform.FindChild("Neon_TurnOn").gameObject.SetActive(false);
		}
	}
	
	void OnTriggerEnter(Collider coll){
		if (coll.tag.Equals("Player") && issaveon) {
			this.transform.FindChild("Neon_TurnOn").gameObject.SetActive(true);
			this.transform.FindChild("Neon_TurnOn").GetComponent<Sprite>().isActive = true;

			this.transform.FindChild("TurnOn_Trigger").gameObject.SetActive(false);
			// If several CStageInfo objects match this scene and saveNumber, the last one's text
			// wins; if none match, number keeps its old value.
			info = FindObjectsOfType(typeof(CStageInfo)) as CStageInfo[];
			for(int i=0;i<info.Length;i++)
			{
				if(info[i].stage.Equals(Application.loadedLevelName)&&info[i].number==saveNumber)
				{
					number = info[i].transform.FindChild("number").GetComponent<TextMesh>().text;
				}
			}
			Camera.main.GetComponent<CMainOpenScene> ().savepoint (this.transform.FindChild ("RetryPosition").position);
			issaveon=false;
			CUVAni.Instance.isdone = true;
		}
	}
	/// <summary>
	/// Unlike OnTriggerEnter, this path neither registers a retry position nor clears issaveon or
	/// sets CUVAni.isdone.
	/// </summary>
	void OnCollisionEnter(Collision coll){
		if (coll.transform.tag.Equals ("Player") && issaveon) {
			this.transform.FindChild("Neon_TurnOn").gameObject.SetActive(true);
			this.transform.FindChild("Neon_TurnOn").GetComponent<Sprite>().isActive = true;
			
			this.transform.FindChild("TurnOn_Trigger").gameObject.SetActive(false);
			info = FindObjectsOfType(typeof(CStageInfo)) as CStageInfo[];
			for(int i=0;i<info.Length;i++)
			{
				if(info[i].stage.Equals(Application.loadedLevelName)&&info[i].number==saveNumber)
				{
					number = info[i].transform.FindChild("number").GetComponent<TextMesh>().text;
				}
			}
		}
	}
	
	void OnTriggerStay(Collider coll){

	}
}
