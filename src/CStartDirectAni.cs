/*
 * Starts the background music and plays the "Cartoon" clip. When the clip ends, "startdirectscene"
 * loads; releasing Fire1 skips straight to "Stage1". Both paths keep CReloadScripts.Instance alive
 * through the load.
 */
using UnityEngine;

public class CStartDirectAni : MonoBehaviour {
    private AnimationClip clip;
    
    void Start()
    {
        CReloadScripts.Instance.playBGM();

        clip = animation.GetClip("Cartoon");

        animation.clip = clip;
        animation.Play();

        Time.timeScale = 1;
    }
    
    void Update()
    {
        if (!animation.isPlaying)
        {
            DontDestroyOnLoad(CReloadScripts.Instance);
            Application.LoadLevel("startdirectscene");
        }

        if(Input.GetButtonUp("Fire1"))
        {
            DontDestroyOnLoad(CReloadScripts.Instance);
            Application.LoadLevel("Stage1");
        }
    }
}
