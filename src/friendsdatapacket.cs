/// <summary>
/// Groups a friend id string with integer distance and die count values.
/// </summary>
public class friendsdatapacket {

	public string fid;
	public int distance;
	public int diecount;

	public friendsdatapacket (string id, int d, int die) {
	
		fid = id;
		distance = d;
		diecount = die;

	}
}
