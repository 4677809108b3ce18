/*
 * Pairs a title string with a url string, which the constructor takes in that order.
 */
using UnityEngine;

public class infoEvent
{
	public string title;
	public string url;
	public infoEvent(string t, string u)
	{
		title = t;
		url = u;
	}
}
