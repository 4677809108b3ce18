using UnityEngine;

/// <summary>
/// The game's wrapper of the social sign-in SDK (FB). Lazy singleton, kept across scenes.
/// </summary>
public class FaceBookManager : MonoBehaviour {
	private static FaceBookManager _instance;
	public static FaceBookManager Instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType(typeof(FaceBookManager)) as FaceBookManager;
				if(_instance == null){
					_instance = new GameObject("FaceBookManager").AddComponent<FaceBookManager>();
				}
			}
			return _instance;
		}
	}
	public bool islogin;

	public void Init(){
		islogin = FB.IsLoggedIn;
	}

	void Update () {
		islogin = FB.IsLoggedIn;
	}
}
