/*
 * Drives a flying chaser that appears 10 units from the player on the dir side and drifts toward
 * the player. Its speed scales with elapsed frame time and level, and it homes in once within 0.5
 * on x. It clones a CDisplayNavy marker linked to itself and gives it CUVAni's start x and the end
 * point's x. A dynamic body landing on it from above stuns it by pushing delaytimer forward, which
 * holds both movement and the Fly restart. Movement stops while CUVAni is not done or the stage
 * has ended, and player fever parks the chaser beside the player.
 */
using UnityEngine;

public class CChaserScripts : MonoBehaviour {
	GameObject player;
	double starttime;
	/// <summary>
	/// Equals prevdist plus the x distance from checkpoint. Right after Start the chaser sits on
	/// checkpoint, so this reads -10 until it moves.
	/// </summary>
	public float chasterdistance;
	public float prevdist;
	public float checkpoint;
	/// <summary>
	/// Zero by default, so the chaser is free to move from the first frame.
	/// </summary>
	double delaytimer;
	/// <summary>
	/// Set while within 0.5 of the player on x. The chaser then homes straight at the player
	/// instead of sliding along x, and its height is not snapped.
	/// </summary>
	bool istarget;
	public int dir=1;
	public float basespeed = 0.016f;
	public float speedoffset = 1f;
	public float stundelay = 1.0f;
	GameObject navy;
	void Start () {
		player=GameObject.Find("Player");
		// Places the chaser 10 units along dir from the player, 4 above, at z 6. checkpoint keeps
		// that x as the origin for chasterdistance.
		transform.position = new Vector3 (player.transform.position.x + 10 * dir, player.transform.position.y+4, 6);
		checkpoint = player.transform.position.x + 10 * dir;
		prevdist = -10;
		
		
		// Clones the UI's "other" child as this chaser's marker, parents it under UI and links it
		// to this object.
		navy = Instantiate (GameObject.Find ("UI").transform.FindChild ("other").gameObject) as GameObject;
		navy.transform.parent = GameObject.Find ("UI").transform;
		navy.GetComponent<CDisplayNavy> ().targetLink(gameObject);
		navy.SetActive (true);
		CSaveDisplay[] savedisplays = FindObjectsOfType (typeof(CSaveDisplay)) as CSaveDisplay[];
		float minx = player.transform.position.x;
		int saveindex = -1;
		float dis = 0;
		for (int i = 0; i < savedisplays.Length; i++) {
			if (savedisplays[i].saveNumber == CNetWork.Instance.savenumber+1) {
				saveindex = i;
			}
		}
		CGameEndPoint endpoint = FindObjectOfType (typeof(CGameEndPoint)) as CGameEndPoint;
		// FindObjectOfType yields null when no CGameEndPoint exists, so this line then throws.
		dis = endpoint.transform.position.x;
		navy.GetComponent<CDisplayNavy> ().setdistance (CUVAni.Instance.startposx, dis);
		navy.GetComponent<CDisplayNavy> ().setActive ();
	}
	
	void Update () {
		// Rebuilds the marker the same way Start does whenever it has been destroyed.
		if (navy == null) {
			navy = Instantiate (GameObject.Find ("UI").transform.FindChild ("other").gameObject) as GameObject;
			navy.transform.parent = GameObject.Find ("UI").transform;
			navy.GetComponent<CDisplayNavy> ().targetLink (gameObject);
			navy.SetActive (true);
			CSaveDisplay[] savedisplays = FindObjectsOfType (typeof(CSaveDisplay)) as CSaveDisplay[];
			float minx = player.transform.position.x;
			int saveindex = -1;
			float dis = 0;
			for (int i = 0; i < savedisplays.Length; i++) {
				if (savedisplays [i].saveNumber == CNetWork.Instance.savenumber + 1) {
					saveindex = i;
				}
			}
			CGameEndPoint endpoint = FindObjectOfType (typeof(CGameEndPoint)) as CGameEndPoint;
			dis = endpoint.transform.position.x;
			navy.GetComponent<CDisplayNavy> ().setdistance (CUVAni.Instance.startposx, dis);
			navy.GetComponent<CDisplayNavy> ().setActive ();
		}
		// Example: checkpoint 20 and x now 17 with prevdist -10 give -10 + 3 = -7.
		chasterdistance = prevdist + Mathf.Abs (checkpoint - transform.position.x);
		
		bool ispause = false;
		if (!CUVAni.Instance.isdone) {
			ispause = true;
			starttime = System.DateTime.Now.Ticks / 10000;
		}
		if (CReloadScripts.Instance.isendstage) {
			ispause = true;
		}
		// delaytimer holds a stun end time in milliseconds; Fly restarts only once it has passed
		// and neither Fly nor Attack is playing.
		if (delaytimer < System.DateTime.Now.Ticks / 10000&&!animation["Fly"].enabled&&!animation["Attack"].enabled) {
			animation.Play ("Fly");
		}
		if (!ispause) {
			if (delaytimer < System.DateTime.Now.Ticks / 10000) {
				if (!player.GetComponent<CCharacterController> ().isfeaver) {
					if(!istarget){
						// The step is basespeed * speedoffset * elapsed ms * (0.07 + 0.03 *
						// level). At defaults, level 1 and a 16 ms frame, that is 0.016 * 16 *
						// 0.10 = 0.0256 units toward -x * dir.
						transform.position += Vector3.left * dir * basespeed*speedoffset * (float)(System.DateTime.Now.Ticks / 10000 - starttime)*(0.07f+CLevelScripts.Instance.level*0.03f);
					}
					// A height gap of 4 or more snaps it back to player y + 4 at z 6.
					if (Mathf.Abs (transform.position.y - player.transform.position.y) >= 4&&!istarget) {
						transform.position = new Vector3 (transform.position.x, player.transform.position.y + 4, 6);
					}
					// Falling 10 or more behind on x respawns it 10 ahead in the player's gamedir.
					// Coming within 0.5 switches it to homing.
					if (Mathf.Abs (transform.position.x - player.transform.position.x) >= 10) {
						transform.position = new Vector3 (player.transform.position.x + 10 * player.GetComponent<CCharacterController> ().gamedir, player.transform.position.y + 4, 6);
					} else if (Mathf.Abs (transform.position.x - player.transform.position.x) <= 0.5f) {
						istarget=true;
						if(Vector3.Distance(transform.position,player.transform.position)>=0.05f){
							Vector3 toplayer=Vector3.Normalize(player.transform.position-transform.position);
							// Homing moves along the unit vector to the player by basespeed *
							// speedoffset * elapsed ms, with no level factor. It stops once within
							// 0.05.
							transform.position+=toplayer*basespeed*speedoffset * (float)(System.DateTime.Now.Ticks / 10000 - starttime);
						}
					}

					if(Mathf.Abs (transform.position.x - player.transform.position.x)>0.5f){
						istarget=false;
					}

					// At 2 or more away on x with no animation playing, physics is switched off
					// and the chaser returns to flying height.
					if (Mathf.Abs (transform.position.x - player.transform.position.x) >= 2) {
						
						if (!animation.isPlaying) {
							rigidbody.isKinematic=true;
							rigidbody.useGravity=false;
							animation.Play ("Fly");
							transform.position = new Vector3 (transform.position.x, player.transform.position.y+4, 6);
						}
					}
				}
				else{
					// During player fever it is held 16 units right of the player at the player's
					// height.
					transform.position = new Vector3 (player.transform.position.x+16, player.transform.position.y, 6);
				}
			}
		}
		// starttime is reset every frame, so "elapsed ms" in the formulas above is the time since
		// the previous Update.
		starttime = System.DateTime.Now.Ticks / 10000;
	}
	void OnCollisionEnter(Collision coll){
		// Anything carrying CFireReset is destroyed on contact.
		if(coll.transform.GetComponent<CFireReset>()!=null){
			Destroy(coll.gameObject);
		}
		if (coll.rigidbody) {
			if(!coll.transform.tag.Equals("BackgoundBox"))
			{
			if (!coll.rigidbody.isKinematic)
			{
				// Only a dynamic body that is above the chaser, arriving while the chaser is not
				// already stunned, triggers the spark, dizziness and stun.
				if (coll.transform.position.y > transform.position.y) {
					if(delaytimer < System.DateTime.Now.Ticks / 10000){
						GameObject spark = Instantiate (GameObject.Find ("GameEffectCommon").transform.FindChild ("FX_CG_ItemDropHit_Spark").gameObject) as GameObject;
						spark.transform.parent = transform;
						spark.SetActive (true);
						spark.transform.localPosition = new Vector3 (0.35f, 1.25f, 0.6F);
						spark.AddComponent<CDestroyTimer>();
						
						GameObject dizziness = Instantiate (GameObject.Find ("GameEffectCommon").transform.FindChild ("Fx_CG_Dizziness").gameObject) as GameObject;
						dizziness.transform.parent = transform;
						dizziness.SetActive (true);
						dizziness.transform.localPosition = new Vector3 (0f, 1.35f, 0.45f);
						dizziness.AddComponent<CDestroyTimer>();
						
						// Bodies under mass 5.5 halt it for 1000 ms. Heavier ones stun it for
						// stundelay seconds, which is also 1000 ms at the default 1.0.
						if (coll.rigidbody.mass < 5.5) {
							delaytimer=System.DateTime.Now.Ticks / 10000+1000;
							animation.Play ("Halting");
						} else {
							delaytimer=System.DateTime.Now.Ticks / 10000+stundelay*1000d;
							animation.Play ("Stun");
							
						}
						// Returning skips the z push below for the body that caused the stun.
						return;
					}
				}
			}
			// While the chaser is dynamic, other non-player bodies are moved to z 10 unless the
			// player is in fever.
			if(!rigidbody.isKinematic)
				if(!coll.transform.tag.Equals("Player"))
					if(!GameObject.Find("Player").GetComponent<CCharacterController>().isfeaver)
							coll.transform.position=new Vector3(coll.transform.position.x,coll.transform.position.y,10);
			}
		}
	}
	void OnCollisionStay(Collision coll){
		if (coll.rigidbody) {
			
			// While dynamic, it pushes touching non-player bodies away along x by 1000, always
			// with +5000 on z.
			if(!rigidbody.isKinematic){
				if(!coll.transform.tag.Equals("Player")){
					if(transform.position.x>coll.transform.position.x){
						coll.rigidbody.AddForce(-1000,0,5000);
					}
					else if(transform.position.x<coll.transform.position.x){
						coll.rigidbody.AddForce(1000,0,5000);
					}
					else{
						coll.rigidbody.AddForce(0,0,5000);
					}
				}
				
			}
		}
	}
	/// <summary>
	/// Flips the facing and dir, then re-places the chaser 10 units ahead of the player in the
	/// player's gamedir, not the new dir.
	/// </summary>
	public void changedir(){
		transform.Rotate (0, 180, 0);
		dir *= -1;
		transform.position=new Vector3(player.transform.position.x+10*player.GetComponent<CCharacterController>().gamedir,player.transform.position.y+4,6);
	}
}
