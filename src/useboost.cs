/// <summary>
/// Five boolean flags, one per boost named as in boostdata, assigned from the constructor arguments
/// in order.
/// </summary>
public class useboost
{
public	bool luckybox;
public	bool petbot;
public	bool startslot;
public	bool fastbelt;
public	bool itemup;

	public useboost(bool l,bool p,bool s,bool f,bool i)
	{
		luckybox = l;
		petbot = p;
		startslot = s;
		fastbelt = f;
		itemup = i;
	}
}
