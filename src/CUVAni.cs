using UnityEngine;

/// <summary>
/// The global run/pause gate: play goes on only while isdone. Lazy singleton, kept across scenes.
/// </summary>
public class CUVAni : MonoBehaviour {
	private static CUVAni _instance;
	public static CUVAni Instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType(typeof(CUVAni)) as CUVAni;
				if(_instance == null){
					_instance = new GameObject("UVAni").AddComponent<CUVAni>();
				}
			}
			return _instance;
		}
	}
	public bool isdone = true;
	/// <summary>
	/// True while the pause button holds the game; cleared by resume and by a stage start.
	/// </summary>
	public bool iswait;
	/// <summary>
	/// The stage's start x, written by the runner before its first death.
	/// </summary>
	public float startposx;

	public void pause(){
		isdone = false;
		iswait = true;
	}
	public void resume(){
		isdone = true;
		iswait = false;
	}
}
