/// <summary>
/// An achievement number held by the player (CNetWork.adp) or newly gained (CNetWork.ndp).
/// </summary>
public class userachievementdata {
	public double number;
	public userachievementdata (double n) {
		number = n;
	}
}
