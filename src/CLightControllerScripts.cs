/*
 * Keeps only the child lights near the player active. Start caches the children and makes ambient
 * light black, and each frame a child is activated when its x lies within turnondistance of the
 * player's and deactivated otherwise.
 */
using UnityEngine;

public class CLightControllerScripts : MonoBehaviour {
	public float turnondistance = 4f;
	private Transform player;

	private Transform[] childlights;
	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Player").transform;
		childlights = new Transform[transform.childCount];
		for (int i=0; i<transform.childCount; i++) {
			childlights [i] = transform.GetChild (i);
		}
	RenderSettings.ambientLight = new Color (0, 0, 0);

	}
	
	// Update is called once per frame
	void Update () {
		if (player == null) {
			player = GameObject.Find ("Player").transform ;
		}
		for(int i=0; i<transform.childCount; i++){
			// With turnondistance 4 and player x 10, a light at x 13.5 turns on and one at 14.5
			// turns off.
			if(Mathf.Abs(player.position.x - childlights[i].position.x)<=turnondistance &&childlights[i].gameObject.activeInHierarchy==false ){
				childlights[i].gameObject.SetActive(true);
			}
			else if(Mathf.Abs(player.position.x - childlights[i].position.x)>turnondistance &&childlights[i].gameObject.activeInHierarchy==true ){
				childlights[i].gameObject.SetActive(false);
			}
		}
	
	}
}
