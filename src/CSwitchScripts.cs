using UnityEngine;

/// <summary>
/// Abstract base with a scene-wide accessor; concrete switches supply the three button handlers.
/// </summary>
public abstract class CSwitchScripts : MonoBehaviour {

	private static CSwitchScripts _instance;
	public int toggledir = -1;
    public int switchtoggle = 0;
    private int toggle = 0;

    // Use this for initialization
    void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
        if (this.toggle != switchtoggle)
        {
            this.toggle = switchtoggle;
        }
	}

	public void reset()
	{
	}

	/// <summary>
	/// Mirrors this switch's active children onto the UI_Switch buttons by index, so both need the
	/// same child order, and links the UI back to this switch.
	/// </summary>
	protected void showswitchui()
	{
		for (int i = 0; i < transform.childCount; i++) {
			GameObject.Find("UI_Switch").transform.GetChild(i).gameObject.SetActive(transform.GetChild(i).gameObject.activeInHierarchy);
		}
		GameObject.Find("UI_Switch").GetComponent<UISwitch>().toggle = switchtoggle;
		GameObject.Find("UI_Switch").GetComponent<UISwitch>().toggledir = toggledir;
		GameObject.Find("UI_Switch").GetComponent<UISwitch>().state = 1;
		GameObject.Find("UI_Switch").GetComponent<UISwitch>().switchobject = gameObject;
	}

	public static CSwitchScripts Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(CSwitchScripts)) as CSwitchScripts;
				
				if (_instance == null)
				{
					// Adding an abstract type as a component cannot yield a usable instance, so a
					// concrete subclass should exist in the scene.
					_instance = new GameObject ("Switch").AddComponent<CSwitchScripts>();
				}
			}
			return _instance;
		}
	}

	void OnTriggerExit(Collider coll)
	{
	}

    public abstract void switchButton1();
    public abstract void switchButton2();
    public abstract void switchButton3();
}
