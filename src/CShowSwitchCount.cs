using UnityEngine;

/// <summary>
/// Shows a switch count through the CImageNumber component on the count child.
/// </summary>
public class CShowSwitchCount : MonoBehaviour {
	private bool isinit;
	private CUIPoistion[] cp;
	private long start;
	private int count=0;
	// Use this for initialization
	void Start () {
		start = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void setCount(int i){
		// Counts above 99 are clamped so at most two digits are shown, for example 150 shows as
		// 99.
		if (i > 99) {
			i=99;		
		}
		count = i;
		transform.FindChild ("count").GetComponent<CImageNumber> ().setnumber (count);
	}
	
}
