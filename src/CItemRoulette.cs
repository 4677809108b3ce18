using UnityEngine;

/// <summary>
/// The boost item roulette on an Icon whose children are the item icons, named by item number:
/// setRoulette spins through them for 2000 ms, then shows only the one named after the result.
/// </summary>
public class CItemRoulette : MonoBehaviour {
	bool isspin;
	int result;
	long endtime;
	long nexttime;
	int current;

	void Update () {
		if(isspin){
			long now = System.DateTime.Now.Ticks/10000;
			if(now >= endtime){
				isspin = false;
				for(int i=0; i<transform.childCount; i++){
					transform.GetChild(i).gameObject.SetActive(transform.GetChild(i).name.Equals(result.ToString()));
				}
			}else if(now >= nexttime){
				// A new icon every 80 ms while spinning.
				nexttime = now + 80;
				current = (current + 1) % transform.childCount;
				for(int i=0; i<transform.childCount; i++){
					transform.GetChild(i).gameObject.SetActive(i == current);
				}
			}
		}
	}

	public void setRoulette(int i){
		result = i;
		isspin = true;
		endtime = System.DateTime.Now.Ticks/10000 + 2000;
		nexttime = 0;
	}

	/// <summary>
	/// Stops any spin and hides every icon.
	/// </summary>
	public void reset(){
		isspin = false;
		for(int i=0; i<transform.childCount; i++){
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
}
