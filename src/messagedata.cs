/// <summary>
/// Holds a numbered message string with its from string, set by the constructor.
/// </summary>
public class messagedata
{
	public int number;
	public string message;
	public string from;

	public messagedata(int i,string m,string s)
	{
		number = i;
		message = m;
		from = s;

	}
}
