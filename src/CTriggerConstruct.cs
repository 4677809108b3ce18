using UnityEngine;

/// <summary>
/// Base class for switch-driven gadgets; a switch calls on or off with a colour name, and isOn
/// reports the gadget's state.
/// </summary>
public abstract class CTriggerConstruct : MonoBehaviour
{
    
	protected long 	timestamp;
	public float		speed;
	public Vector2		startpostion;
	public Vector3		direction;
	public bool			isauto;
	/// <summary>
	/// Number of press cycles allowed; CTriggerPressnPush treats values of 900 or more as
	/// unlimited.
	/// </summary>
	public int			repeatcount = 1;
	// Use this for initialization
	void Start () {	
	}
	// Update is called once per frame
	void Update () {
	

	}
	public abstract void on (string switchcolor);
	public abstract void off (string switchcolor);
	public abstract bool isOn ();
}
