/*
 * Holds three string lists, each created empty rather than null.
 */
using System.Collections.Generic;
public class usesnsfriends
{
	public List<string> sendbox = new List<string> ();
	public List<string> sendkey = new List<string> ();
	public List<string> relley = new List<string> ();
}
