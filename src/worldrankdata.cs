/// <summary>
/// Same shape as worldhardrankdata, but stores an integer die count instead of distance.
/// </summary>
public struct worldrankdata
{
	public int rank;
	public string name;
	public int stage;
	public int diecount;
	public string country;

	public worldrankdata(int i,string n,int s,int d,string c)
	{
		rank = i;
		name = n;
		stage = s;
		diecount = d;
		country = c;
	}

}
