/*
 * Crane worked by a Blue switch. on starts the "Bone_Wire" CVibeWire and off stops it, each at
 * most once per cooldown, and on is refused once the repeatc uses are spent. The Player's reset
 * flag restores the count and cooldown and hides the parent's Switch_UI.
 */
using UnityEngine;

public class CTiggerCrane : CTriggerConstruct
{
	Vector3 dir;
	GameObject wire;
	bool ison = false;
	int repeatc;

	// Use this for initialization
	void Start ()
	{
		ison = isauto;
		wire = this.transform.FindChild ("Bone_Wire").gameObject;
		// timestamp is a millisecond cooldown; on and off are ignored until it passes, giving one change
		// per second.
		timestamp = System.DateTime.Now.Ticks/10000;
		repeatc = repeatcount;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GameObject.Find ("Player").GetComponent<CCharacterController> ().reset) {
			reset ();
		}
	}
	
	public void decrasecount ()
	{
		// Each call spends one use. At 0 or below the wire is stopped, and on will not start it
		// again until reset.
		repeatc--;
		if (repeatc <= 0) {
			wire.GetComponent<CVibeWire> ().isactive = false;
		}
	}
	
	public int getrepeatcount ()
	{
		return repeatc;
	}
	
	private void reset ()
	{
		ison = isauto;
		timestamp = System.DateTime.Now.Ticks / 10000;
		repeatc = repeatcount;
		this.transform.parent.FindChild ("Switch_UI").gameObject.SetActive (false);
	}
	
	public override bool isOn ()
	{
		return ison;
	
	}
	
	public override void on (string switchcolor)
	{
		if (switchcolor.Equals ("Blue")) {	
			if (System.DateTime.Now.Ticks / 10000 > timestamp && repeatc > 0) {
				wire.GetComponent<CVibeWire> ().isactive = true;
				timestamp = System.DateTime.Now.Ticks / 10000 + 1000;
			}
		}
	}
	
	public override void off (string switchcolor)
	{
		if (switchcolor.Equals ("Blue")) {
			if (System.DateTime.Now.Ticks / 10000 > timestamp) {
				wire.GetComponent<CVibeWire> ().isactive = false;
				timestamp = System.DateTime.Now.Ticks / 10000 + 1000;

			}
		}
	}
}
