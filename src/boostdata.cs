/// <summary>
/// Holds five integer values, one per named boost, each assigned from the matching constructor
/// argument.
/// </summary>
public class boostdata
{
	public int luckybox;
	public int petbot;
	public int startslot;
	public int fastbelt;
	public int itemup;

	public boostdata(int l,int p,int s,int f,int i)
	{
		luckybox = l;
		petbot = p;
		startslot = s;
		fastbelt = f;
		itemup = i;
	}
}
