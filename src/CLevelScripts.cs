using UnityEngine;

/// <summary>
/// Difficulty level (0, 1 or 2) that scales speeds, masses and spawn intervals. Lazy singleton.
/// </summary>
public class CLevelScripts : MonoBehaviour {
	private static CLevelScripts _instance;
	public static CLevelScripts Instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType(typeof(CLevelScripts)) as CLevelScripts;
				if(_instance == null){
					_instance = new GameObject("LevelScripts").AddComponent<CLevelScripts>();
				}
			}
			return _instance;
		}
	}
	public int level = 0;
}
