using UnityEngine;

/// <summary>
/// Frame animator (the save point's neon): while isActive, shows frame _currentFrame of a
/// horizontal strip of maxFrame frames, one frame every 100 ms, looping.
/// </summary>
public class Sprite : MonoBehaviour {
	public bool isActive;
	public int _currentFrame;
	public int maxFrame = 1;
	long nexttime;

	void Update () {
		if(isActive && System.DateTime.Now.Ticks/10000 >= nexttime){
			if(nexttime > 0){
				_currentFrame = (_currentFrame + 1) % maxFrame;
			}
			nexttime = System.DateTime.Now.Ticks/10000 + 100;
			GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(_currentFrame * (1.0f / maxFrame), 0);
		}
	}
}
