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
		AudioSource[] s = GetComponents<AudioSource>();
		// The first call makes both music sources; later code indexes s[0] and s[1], so both must
		// exist.
		if(s.Length <= 0){
			gameObject.AddComponent<AudioSource>();
			gameObject.AddComponent<AudioSource>();
			s = GetComponents<AudioSource>();
			s[0].clip = Resources.Load("Sound/Stage1") as AudioClip;
			s[1].clip = Resources.Load("Sound/Stage2") as AudioClip;
			int roll = Random.Range(0, 100);
			s[0].Stop();
			s[1].Stop();
			// Either track has an even 50/50 chance.
			if(roll < 50){
				s[0].loop = true;
				s[0].Play();
			}else{
				s[1].loop = true;
				s[1].Play();
			}
		}else{
			// A new track is picked only when neither is playing.
			if(!s[0].isPlaying && !s[1].isPlaying){
				int roll = Random.Range(0, 100);
				s[0].Stop();
				s[1].Stop();
				if(roll < 50){
					s[0].loop = true;
					s[0].Play();
				}else{
					s[1].loop = true;
					s[1].Play();
				}
			}
		}

		s[0].volume = CNetWork.Instance.volume;
		s[1].volume = CNetWork.Instance.volume;

		t = System.DateTime.Now.Ticks/10000;
		// Restarts the box-hiding pass in Update after a 1.2 s delay.
		isinit = false;
	}
	public void stopBGM(){
		AudioSource[] s = GetComponents<AudioSource>();
		s[0].Stop();
		s[1].Stop();
	}
	// Update is called once per frame
	void Update () {
		if(isinit){
			if(boxs.Count <= 0){
				isinit = false;
				t = System.DateTime.Now.Ticks/10000;
			}
		}
		if(!isinit){
			// Waits 1200 ms after playBGM or after the box list is emptied.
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
					// Hides active boxes at random with about even odds each until more than half
					// are inactive. With 5 boxes it stops after count passes 2.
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
		AudioSource[] s = GetComponents<AudioSource>();
		if(s.Length > 0){
			s[0].volume = 0;
			s[1].volume = 0;
		}
		CNetWork.Instance.volume = 0f;

	}
	public void on(){
		AudioSource[] s = GetComponents<AudioSource>();
		if(s.Length > 0){
			s[0].volume = 1f;
			s[1].volume = 1f;
		}
		CNetWork.Instance.volume = 1f;
	}
	/// <summary>
	/// Lazily finds a scene instance or creates a "SaveTrigger" object to hold one.
	/// </summary>
	public static CReloadScripts Instance
	{
		get{
			if(_instance == null)
            {
                _instance = GameObject.FindObjectOfType(typeof(CReloadScripts)) as CReloadScripts;
                if(_instance == null)
                {
                    _instance = new GameObject("SaveTrigger").AddComponent<CReloadScripts>();

                }
            }
            return _instance;	
		}
	}
	/// <summary>
	/// The argument is ignored; the save point comes from the main camera's spoint.
	/// </summary>
	public void save(Vector3 v){
		isOnSave = true;
		savepos = Camera.main.GetComponent<CMainOpenScene>().spoint;
	}
}
