/// <summary>
/// Holds five integer values, one per named boost, assigned from the constructor arguments in field
/// order.
/// </summary>
public class infoboostprice
{
	public int quickonvayer;
	public int doubledrop;
	public int qucikslot;
	public int robonoid;
	public int petbot;

	public infoboostprice(int qc, int dd, int qs, int rd, int pb)
	{
		quickonvayer = qc;
		doubledrop = dd;
		qucikslot = qs;
		robonoid = rd;
		petbot = pb;
	}
}
