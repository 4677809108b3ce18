/// <summary>
/// Pairs an integer index with a count, both set by the constructor.
/// </summary>
public class inventorydata
{
	public int index;
	public int count;

	public inventorydata(int i,int c)
	{
		index = i;
		count = c;
	}
}
