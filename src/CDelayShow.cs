using UnityEngine;

public class CDelayShow : MonoBehaviour {

	// 지연 시간  sec
	public float sec =2;
	// 지연 시간 계산 시작 시간 변수
	private long starttime;
	private bool isactive;
	// Use this for initialization
	void Start () {
		starttime = (System.DateTime.Now).Ticks / 10000;

	}
	
	// Update is called once per frame
	void Update () {
		// sec is turned into milliseconds to match the tick-based start time.
		if((System.DateTime.Now).Ticks / 10000 - starttime > sec * 1000 && !isactive){
			for(int i=0;i<transform.childCount;i++){
				transform.GetChild(i).gameObject.SetActive(true);
			}
			// isactive makes the reveal happen only once.
			isactive = true;
		}
	}
}
