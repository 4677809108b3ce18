/*
 * A scene-wide singleton that holds run counters and the music state. playBGM picks one of two
 * looping stage tracks at random. It also restarts a timer; 1200 ms later, Update hides registered
 * boxes at random until more than half are inactive. Instance returns an existing component or
 * creates one on a new GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class CReloadScripts : MonoBehaviour {
	public bool isOnSave;
	public int endstage = 31;
	public bool isendstage;
	public Vector3 savepos;
	public int nowstagenum = 1;
	public int diecount;
	public int addgolds;
	private int stagegold;
	public float startx ;
	public float endx;
	public int getinv;
	public int archi;
	public int opencoin;
	public int openbox;
	public int missbox;
	public int misscoin;
	public float playerdisty;
	private static CReloadScripts _instance;
	public bool isinit;
	public List<int> invp = new List<int>();
	public List<GameObject> boxs = new List<GameObject>();
	public long t;
	// Use this for initialization
	void Awake(){
		playerdisty = 19.6f;
	}
	void Start () {
		diecount = 0;
		t = System.DateTime.Now.Ticks/10000;
		
	}
	
	public void playBGM(){
		AudioSource[] audios = GetComponents<AudioSource>();
		// The first call makes both music sources; later code indexes audios[0] and audios[1], so
		// both must exist.
		if(audios.Length <= 0){
			gameObject.AddComponent<AudioSource>();
			gameObject.AddComponent<AudioSource>();
			audios = GetComponents<AudioSource>();
			audios[0].clip = Resources.Load("Sound/Stage1") as AudioClip;
			audios[1].clip = Resources.Load("Sound/Stage2") as AudioClip;
			int roll = Random.Range(0, 100);
			audios[0].Stop();
			audios[1].Stop();
			if(roll < 50){
				audios[0].loop = true;
				audios[0].Play();
			}else{
				audios[1].loop = true;
				audios[1].Play();
			}
		}else{
			// A new track is picked only when neither track is playing, so repeated calls keep the
			// current song. The 0..99 roll gives each track an even chance.
			if(!audios[0].isPlaying && !audios[1].isPlaying){
				int roll = Random.Range(0, 100);
				audios[0].Stop();
				audios[1].Stop();
				if(roll < 50){
					audios[0].loop = true;
					audios[0].Play();
				}else{
					audios[1].loop = true;
					audios[1].Play();
				}
			}
		}

		audios[0].volume = CNetWork.Instance.volume;
		audios[1].volume = CNetWork.Instance.volume;

		t = System.DateTime.Now.Ticks/10000;
		// Clearing isinit and stamping t restarts the box thinning that Update performs 1200 ms
		// later.
		isinit = false;
	}
	public void stopBGM(){
		AudioSource[] audios = GetComponents<AudioSource>();
		audios[0].Stop();
		audios[1].Stop();
	}
	// Update is called once per frame
	void Update () {
		if(isinit){
			// If the registered list empties, the script goes back to waiting and restamps t.
			if(boxs.Count <= 0){
				isinit = false;
				t = System.DateTime.Now.Ticks/10000;
			}
		}
		if(!isinit){
			if(System.DateTime.Now.Ticks/10000 - t > 1200){
				if(boxs.Count <= 0){
					isinit = true;	
				}else{
					int count = 0;
					for(int i=0 ; i < boxs.Count ; i++){
						if(!boxs[i].activeInHierarchy){
							count ++;	
						}
					}
					// Half is found by integer division, so with 7 boxes it is 3. While 3 or fewer
					// are hidden, each active box is hidden on an even roll, about one time in
					// two, until 4 are hidden. If rolls miss, later frames try again; once more
					// than half are hidden, isinit is set.
					if(count <= boxs.Count/2){
						
						for(int i=0 ; i < boxs.Count ; i++){
							
							if(boxs[i].activeInHierarchy){
								int roll = Random.Range(0, 100);
								if(roll%2 == 0){
									count ++;
									boxs[i].SetActive(false);
								}
							}
							if(count > boxs.Count/2){
								break;
							}
						}
					}else{
						isinit = true;
					}
				}
			}
		}
	}
	public void mute(){
		AudioSource[] audios = GetComponents<AudioSource>();
		if(audios.Length > 0){
			// Both sources are indexed whenever any source exists, which depends on playBGM having
			// added two.
			audios[0].volume = 0;
			audios[1].volume = 0;
		}
		CNetWork.Instance.volume = 0f;

	}
	public void on(){
		AudioSource[] audios = GetComponents<AudioSource>();
		if(audios.Length > 0){
			audios[0].volume = 1f;
			audios[1].volume = 1f;
		}
		CNetWork.Instance.volume = 1f;
	}
	public static CReloadScripts Instance
	{
		get{
			if(_instance == null)
            {
                // Returns the first CReloadScripts found in the scene, or else a new one on a
                // fresh "SaveTrigger" object.
                _instance = GameObject.FindObjectOfType(typeof(CReloadScripts)) as CReloadScripts;
                if(_instance == null)
                {
                    _instance = new GameObject("SaveTrigger").AddComponent<CReloadScripts>();

                }
            }
            return _instance;	
		}
	}
	public void save(Vector3 v){
		isOnSave = true;
		savepos = Camera.main.GetComponent<CMainOpenScene>().spoint;
	}
}
