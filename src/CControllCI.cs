/*
 * Runs the boot screen. After a fixed delay it checks the network singleton and shows a
 * maintenance panel or a notice when loading must not go on. Otherwise it starts loading level 1
 * in the background and stretches a progress bar mesh as the load advances. Timing uses wall-clock
 * milliseconds taken from DateTime ticks. Once ispause is set, the load is blocked, and nothing in
 * this class clears it.
 */
using UnityEngine;

public class CControllCI : MonoBehaviour {
	public float time = 5f;
	private Transform citrans;
	private long inittime;
	private bool ispause;
	private long timer;
	private long starttime; 
	private AsyncOperation async;
	private Vector3[] vertecies = new Vector3[4];
	private void Awake(){
		System.GC.Collect ();
	}
	void Start () {
		citrans = GameObject.Find ("NewEffect").transform;

		inittime = (System.DateTime.Now).Ticks / 10000;
		CNetWork.Instance.Init ();

		// Delay in milliseconds: with time at 5 the screen waits about 5000 ms before acting.
		timer =(long) (time * 1000);
		starttime =(System.DateTime.Now).Ticks / 10000;

		// Vertices 1 and 2 go to x -0.5 as the zero-progress position; Update later sets them to
		// -0.5 plus the load progress, so at progress 0.9 they sit at x 0.4.
		vertecies = transform.FindChild ("Img").FindChild ("progressbar").GetComponent<MeshFilter> ().mesh.vertices;
		vertecies [1].x = vertecies[2].x = - 0.5f;
		transform.FindChild ("Img").FindChild ("progressbar").GetComponent<MeshFilter> ().mesh.vertices = vertecies;
	}
	// Update is called once per frame
	void Update () {
		if (timer > 0) {
			// Subtracts the milliseconds since the previous frame; starttime is refreshed at the
			// end of every Update, so each frame counts only its own span.
			timer = timer - ((System.DateTime.Now).Ticks / 10000 - starttime);
		} else {
			transform.FindChild ("Img").gameObject.SetActive(true);
			if(CNetWork.Instance.isConnect()){
				// A start offset of zero or less, before the end offset, means maintenance has already
				// begun; the panel check keeps the text from being rebuilt each frame.
				if(CNetWork.Instance.startmaintaintime <= 0 && CNetWork.Instance.startmaintaintime < CNetWork.Instance.endmaintaintime && !transform.FindChild("maintence").gameObject.activeInHierarchy){
					if(CNetWork.Instance.startmaintaintime < CNetWork.Instance.endmaintaintime){
						// The offsets are in milliseconds and are multiplied by 10000 to become
						// ticks, so an offset of -600000 means ten minutes before now.
						string date = System.DateTime.Now.AddTicks(CNetWork.Instance.startmaintaintime*10000).Year + "/" + System.DateTime.Now.AddTicks(CNetWork.Instance.startmaintaintime*10000).Month + "/" + System.DateTime.Now.AddTicks(CNetWork.Instance.startmaintaintime*10000).Day;
						int yy = System.DateTime.Now.AddTicks(CNetWork.Instance.startmaintaintime*10000).Year;
						int mm = System.DateTime.Now.AddTicks(CNetWork.Instance.startmaintaintime*10000).Month;
						int dd = System.DateTime.Now.AddTicks(CNetWork.Instance.startmaintaintime*10000).Day;
						int h1 = System.DateTime.Now.AddTicks(CNetWork.Instance.startmaintaintime*10000).Hour;
						int m1 = System.DateTime.Now.AddTicks(CNetWork.Instance.startmaintaintime*10000).Minute;
						int h2 = System.DateTime.Now.AddTicks(CNetWork.Instance.endmaintaintime*10000).Hour;
						int m2 = System.DateTime.Now.AddTicks(CNetWork.Instance.endmaintaintime*10000).Minute;
						// Minutes are snapped: 59 rolls to the next hour at :00, 29 to 58 become
						// 30, and lower values stay, so 14:47 shows as 14:30.
						if(m1 >= 59){
							h1++;
							m1 = 0;
						}else if(m1 >= 29){
							m1 = 30;
						}
						if(m2 >= 59){
							h2++;
							m2 = 0;
						}else if(m2 >= 29){
							m2 = 30;
						}

						transform.FindChild("maintence").FindChild("date").GetComponent<TextMesh>().text = date;
						transform.FindChild("maintence").FindChild("time").GetComponent<TextMesh>().text = h1 + " : " + m1.ToString("D" + 2) + "  ~  " + h2 + " : " + m2.ToString("D" +2);
						transform.FindChild("maintence").gameObject.SetActive(true);
						ispause = true;
					}
				}else if(!ispause && async==null ){
					// Both singletons are kept across the scene switch, and the two panels are
					// moved under the network object before the load starts so they leave this
					// screen's hierarchy with it.
					GameObject.DontDestroyOnLoad(AndroidManager.Instance);
					GameObject.DontDestroyOnLoad(CNetWork.Instance);
					transform.FindChild("Notice").position = new Vector3 (-56.366f, 39.25513f, 50f);
					transform.FindChild("Notice").localScale = new Vector3(4 ,4, 1);
					transform.FindChild("maintence").position = new Vector3 (-56.366f, 39.25513f, 50f);
					transform.FindChild("maintence").localScale = new Vector3(4 ,4, 1);
					transform.FindChild("maintence").parent = CNetWork.Instance.transform; 
					transform.FindChild("Notice").parent = CNetWork.Instance.transform; 
					// Runs once: async stays non-null afterwards, so later frames go to the
					// progress branch.
					async = Application.LoadLevelAsync(1);

				}else if(async!=null){
					vertecies[1].x = vertecies[2].x = - 0.5f + async.progress;
					transform.FindChild("Img").FindChild("progressbar").GetComponent<MeshFilter>().mesh.vertices = vertecies;
				}
			} else {
				transform.FindChild("Notice").gameObject.SetActive(true);
				ispause = true;
			}
		}
		starttime = (System.DateTime.Now).Ticks / 10000;
	}
}
