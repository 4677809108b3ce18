/// <summary>
/// Value type for one ranking row: rank, name, stage, float distance and country string.
/// </summary>
public struct worldhardrankdata
{
	public int rank;
	public string name;
	public int stage;
	public float distance;
	public string country;

	public worldhardrankdata(int i,string n,int s,float d,string c)
	{
		rank = i;
		name = n;
		stage = s;
		distance = d;
		country = c;
	}

}
