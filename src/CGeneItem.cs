/*
 * Pairs a Vector3 min/max range with a caller-supplied int array; the constructor replaces the
 * default six-slot array.
 */
using UnityEngine;

public class CGeneItem
{
	public Vector3 min;
	public Vector3 max;
	public int[] probabillity = new int[6];
	public CGeneItem(Vector3 min, Vector3 max, int[] chances)
	{
		this.min = min;
		this.max = max;
		probabillity = chances;
	}
}
