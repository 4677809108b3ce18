using UnityEngine;

/// <summary>
/// Clears an effect copy: once enabled, destroys its object 5000 ms later. The template keeps it
/// disabled.
/// </summary>
public class FX_AutoClear : MonoBehaviour {
	long endtime;

	void Update () {
		if(endtime == 0){
			endtime = System.DateTime.Now.Ticks/10000 + 5000;
		}else if(System.DateTime.Now.Ticks/10000 > endtime){
			Destroy(gameObject);
		}
	}
}
