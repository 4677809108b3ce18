/*
 * One-shot zone that, when a Player-tagged collider enters, sets the player's speed, the speed of
 * each active cached enemy, the Chaster object's basespeed and the global Time.timeScale, then
 * disables its own GameObject so it fires only once.
 */
using UnityEngine;

public class CSpeedControllTrigger : MonoBehaviour {
	public float speed=0.02f;
	public float enemyspeed=0.02f;
	public float chaserspeed=0.02f;
	public float timescale=1;
	private CEnemyA2Controller[] enemies;
	private bool isinit;
	// Use this for initialization
	void Start () {
		enemies = FindObjectsOfType (typeof(CEnemyA2Controller)) as CEnemyA2Controller[];
	}
	
	// Update is called once per frame
	void Update () {
		// If no enemies existed at Start, searches once more on the first frame; isinit stops any
		// later search.
		if (enemies.Length <= 0 && !isinit) {
			enemies = FindObjectsOfType (typeof(CEnemyA2Controller)) as CEnemyA2Controller[];
			isinit=true;
		}
	

	}
	void OnTriggerEnter(Collider coll){
		if (coll.tag.Equals ("Player")) {
			coll.transform.root.GetComponent<CCharacterController>().setSpeed(speed);
			for(int i=0;i<enemies.Length;i++)
			{
				if(enemies[i].isactive)
				{
					enemies[i].speed=enemyspeed;
				}
			}
			GameObject.Find("Chaster").GetComponent<CChaserScripts>().basespeed=chaserspeed;
			Time.timeScale=timescale;
			gameObject.SetActive(false);
		}
	
	}
}
