/*
 * Orders friend packets by larger distance first, then, when distances are equal, by smaller
 * diecount first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sortfrp : IComparer<friendsdatapacket> {

	public int Compare(friendsdatapacket a,friendsdatapacket b) {
		if(a.distance>b.distance){
			return -1;
		}
		else if(a.distance<b.distance){
			return 1;
		}
		else if(a.diecount>b.diecount){
			return 1;
		}
		else if(a.diecount<b.diecount){
			return -1;
		}
		else return 0;

	}
}
