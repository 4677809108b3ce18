/// <summary>
/// Holds eight integer values, one per named item or action, so callers must pass the eight
/// constructor arguments in the declared field order.
/// </summary>
public class infoitemprice
{
	public int unlockep;
	public int unlocknextstage;
	public int freeconvayer;
	public int freepetbot;
	public int freequick;
	public int bettery;
	public int memory;
	public int countinue;
	public infoitemprice(int ep, int ns, int fc, int pb, int fq, int bt, int mm, int cc)
	{
		unlockep = ep;
		unlocknextstage = ns;
		freeconvayer = fc;
		freepetbot = pb;
		freequick = fq;
		bettery = bt;
		memory = mm;
		countinue = cc;

	}
}
