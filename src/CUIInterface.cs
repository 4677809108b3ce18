using UnityEngine;

/// <summary>
/// Base for UI buttons: each subclass supplies press, cancel and action handlers.
/// </summary>
public abstract class CUIInterface : MonoBehaviour {

	protected Ray ray;
	protected RaycastHit hit;
	protected bool ispick;

	public abstract void btn_down();
	public abstract void btn_cancel();
	public abstract void btn_action();

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
}
