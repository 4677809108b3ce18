/// <summary>
/// Value type pairing a string id with an integer course number.
/// </summary>
public struct friendrelleypoint {
	
	public string id;
	public int course;

	public friendrelleypoint(string s, int i)
	{
		id = s;
		course = i;
	}
}
