/*
 * Switches the scene between normal lighting and a blackout. Instance returns the existing
 * component, or adds one to a new object when none is found.
 */
using UnityEngine;

public class CLightControll : MonoBehaviour {
	private static CLightControll _instance;
	public static CLightControll Instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType(typeof(CLightControll)) as CLightControll;
				if(_instance == null){
					_instance = new GameObject("LightControll").AddComponent<CLightControll>();
				}
			}
			return _instance;
		}
	}
	private GameObject mainlight;
	private GameObject lavalight;
	private GameObject blackoutlight;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Finds and caches MianLight, the camera's Light child and the player's blackoutlight child,
	/// then clears ambient light and leaves only the blackout light on.
	/// </summary>
	public void turnofflight(){
		mainlight = GameObject.Find("MianLight");
		lavalight = GameObject.Find("MainCamera").transform.FindChild("Light").gameObject;
		blackoutlight = GameObject.Find("Player").transform.FindChild("blackoutlight").gameObject;
		
		RenderSettings.ambientLight = new Color (0f, 0f, 0f, 0f);
		mainlight.light.enabled = false;
		lavalight.light.enabled = false;
		blackoutlight.light.enabled = true;
	}
	/// <summary>
	/// Uses the lights cached by turnofflight, so it must be called after it; ambient returns to
	/// grey 0.3.
	/// </summary>
	public void turnonlight(){
		RenderSettings.ambientLight = new Color (0.3f, 0.3f, 0.3f, 1f);
		mainlight.light.enabled = true;
		lavalight.light.enabled = true;
		blackoutlight.light.enabled = false;
	}
}
