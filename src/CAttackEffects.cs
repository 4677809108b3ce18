/*
 * Follows the root's Attack animation. From the halfway point of an active attack, it tags this
 * object "Enemy", attaches one copy of GameEffectCommon's weapon trace effect as a child and plays
 * the root's fourth AudioSource. Outside that window the tag returns to "Untagged". Once the
 * attack is no longer enabled, the spawned child is destroyed.
 */
using UnityEngine;

public class CAttackEffects : MonoBehaviour
{
    AnimationState attackstate;
    // Use this for initialization
	void Start ()
    {
        attackstate = this.transform.root.animation["Attack"];
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(attackstate.enabled && attackstate.normalizedTime >= 0.5f)
        {
            this.tag = "Enemy";
        }
        else
        {
            this.tag = "Untagged";
        }

        // The childCount check ensures that only one trace copy is spawned per attack.
        if(attackstate.enabled && this.transform.childCount <= 0 && attackstate.normalizedTime >= 0.5f)
        {
            if(GameObject.Find("GameEffectCommon") != null)
                if (GameObject.Find("GameEffectCommon").transform.FindChild("Fx_CG_Trace_GaurdWeapon") != null)
                {
                    GameObject temp = Instantiate(GameObject.Find("GameEffectCommon").transform.FindChild("Fx_CG_Trace_GaurdWeapon").gameObject) as GameObject;
                    temp.transform.parent = this.transform;
                    // Fixed local offset and rotation for placing the trace on the weapon.
                    temp.transform.localPosition = new Vector3(0.04614407f, -0.03969448f, -1.023402f);
                    temp.transform.localEulerAngles = new Vector3(-86.13608f, 144.0823f, -37.58392f);
                    temp.SetActive(true);
                }
            AudioSource[] audios = this.transform.root.GetComponents<AudioSource>();
            // The root must carry at least four AudioSource components, and the sound is not
            // restarted while it is still playing.
            if(!audios[3].isPlaying)
            {
                audios[3].Play();
            }
        }
        else if (!attackstate.enabled && this.transform.childCount > 0)
        {
            Destroy(this.transform.GetChild(0).gameObject);
        }
	}
}
