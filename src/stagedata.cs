/// <summary>
/// Pairs an integer stage number with a string state, set by the constructor.
/// </summary>
public class stagedata
{
	public int stage;
	public string state;
	public stagedata(int i, string s)
	{
		stage = i;
		state = s;
	}
}
