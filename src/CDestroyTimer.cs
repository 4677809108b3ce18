using UnityEngine;

/// <summary>
/// Added to spawned effects: destroys its object 2000 ms after it starts.
/// </summary>
public class CDestroyTimer : MonoBehaviour {
	long endtime;
	void Start () {
		endtime = System.DateTime.Now.Ticks/10000 + 2000;
	}
	void Update () {
		if(System.DateTime.Now.Ticks/10000 > endtime){
			Destroy(gameObject);
		}
	}
}
