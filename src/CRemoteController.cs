/*
 * A thrown remote. Its first collision removes its guide trail. When it hits the player, it checks
 * the "Remote_Area" box of each RoboTrigger object. For every area whose 2D bounds contain the
 * remote, it shows the "Remote_UI" child named by color, then destroys itself.
 */
using UnityEngine;

public class CRemoteController : MonoBehaviour {

	public string color;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnCollisionEnter(Collision coll){
		// The trail check makes the guide cleanup run only once, because later collisions find no
		// trail.
		if(transform.FindChild("trail") != null){
			Destroy(transform.FindChild("trail").gameObject);
			Destroy(transform.FindChild("guide").gameObject);
			GetComponent<CDisplayguide>().enabled = false;
		}
		if(coll.transform.tag.Equals("Player")){
			GameObject[] robottriggers = GameObject.FindGameObjectsWithTag("RoboTrigger");
			Vector3 start;
			Vector3 end;
			start = new Vector3();
			end = new Vector3();
			GameObject area;
			area = null;
			for(int i=0 ; i < robottriggers.Length ; i++){
				area = robottriggers[i].transform.FindChild("Remote_Area").gameObject;
				// Bounds come from the BoxCollider2D size centred on the area's position, without
				// scale or offset. For example, position x 10 with size x 4 gives 8 to 12, and the
				// remote must lie strictly inside.
				start.x = area.transform.position.x - area.transform.GetComponent<BoxCollider2D>().size.x/2;
				start.y = area.transform.position.y - area.transform.GetComponent<BoxCollider2D>().size.y/2;
				end.x = area.transform.position.x + area.transform.GetComponent<BoxCollider2D>().size.x/2;
				end.y = area.transform.position.y + area.transform.GetComponent<BoxCollider2D>().size.y/2;
				if(this.transform.position.x > start.x){
					if(this.transform.position.x < end.x){
						if(this.transform.position.y > start.y){
							if(this.transform.position.y < end.y){
								robottriggers[i].transform.FindChild("Remote_UI").FindChild(color).gameObject.SetActive(true);
							}
						}
					}
				}
			}
			Destroy(this.gameObject);
		}
	}
}
