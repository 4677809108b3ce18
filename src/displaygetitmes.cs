/*
 * Pairs a displayed item object with its remaining display time, counted down in milliseconds.
 */
using UnityEngine;

public class displaygetitmes {
	
	public GameObject item;
	public long time;
	
	public displaygetitmes(GameObject g, long t){
		item = g;
		time = t;
	}
	
}
