/*
 * Runs a thrown bomb. The first collision while non-kinematic arms it, removes the guide and
 * starts a countdown that lowers color by 1/explosetimer each second; below 0.1 the mesh hides and
 * the explosion child appears. While the mesh is hidden, its trigger pushes the player and other
 * bodies away from a point 0.8 below its center. It also damages hammer and boss targets, knocks
 * HitTarget loose, and records distinct CEnemyA2Controller roots. Four or more recorded roots send
 * an achievement request, unless adp already holds that entry.
 */
using UnityEngine;
using System.Collections.Generic;
public class CCokeScripts : MonoBehaviour {
	double timer;
	bool isbelit;
	public float explosetimer=1;
	bool isexpolsion;
	List<CEnemyA2Controller> checks= new List<CEnemyA2Controller>();
	bool isexpcheck;
	bool canhitboss=true;
	void Start () {
		transform.FindChild("FX_CG_CommonReadyB01").gameObject.SetActive(true);
		transform.FindChild("mesh").FindChild("Trail").gameObject.SetActive(true);
		AudioSource[] audios=GetComponents<AudioSource>();
		if(!CNetWork.Instance.sound){
			for(int i=0;i<audios.Length;i++){
				audios[i].mute=true;
			}
		}
		// Sources are used by index: 1 plays at start, 2 on arming and 0 on explosion, so at least
		// three are required.
		audios [1].Play ();
	}
	float color =1;
	void Update () {
		// The object is destroyed whenever it has fewer than six children.
		if (transform.childCount < 6) {
			Destroy(gameObject);
		}
		if (isbelit && transform.childCount > 2) {
				if(System.DateTime.Now.Ticks/10000-timer>1000){
					if(color>0.1f){
						// With explosetimer 1, color goes from 1 to 0 after one second. With 2, it
						// goes 1, then 0.5, then 0, exploding after two seconds.
						color-=1*(1/explosetimer);
					}
					timer=System.DateTime.Now.Ticks/10000;
				}
				if(color<0.1f&&transform.FindChild("mesh").gameObject.activeInHierarchy){
					transform.FindChild("mesh").gameObject.SetActive(false);
					transform.FindChild("Fx_CG_CokeBomb_ExplosionA01").gameObject.SetActive(true);
					AudioSource[] audios=GetComponents<AudioSource>();
					audios[0].Play();
					isexpolsion=true;
				}
		}
	}
	void FixedUpdate(){
		// isexpcheck limits this to one check per bomb.
		if (checks.Count >= 4&&!isexpcheck) {
			isexpcheck=true;

			bool ischeck=false;
			for(int i=0;i<CNetWork.Instance.adp.Count;i++){
				if(CNetWork.Instance.adp[i].number==2.0001052E+7){
					ischeck=true;
				}
			}
			if(!ischeck){
				CReloadScripts.Instance.archi++;
				CNetWork.Instance.send ("req : achi : 0 : 20001052");
			}
			checks.Clear();
		}
	}
	void OnCollisionEnter(Collision coll){
		if (!rigidbody.useGravity) {
			rigidbody.useGravity=true;
		}

		if(!isbelit && !rigidbody.isKinematic){
			isbelit = true;
			timer = System.DateTime.Now.Ticks / 10000;
			AudioSource[] audios = GetComponents<AudioSource>();
			audios [2].Play ();
			Destroy (transform.FindChild ("guide").gameObject);
		}
	}
	void OnTriggerStay(Collider other){
		if(!transform.FindChild("mesh").gameObject.activeInHierarchy&&!other.tag.Equals("BackgoundBox")){
			Vector3 dummypos=transform.position;
			dummypos.y-=0.8f;
			Vector3 targetdir=Vector3.Normalize(other.transform.position-dummypos);
			if(other.tag.Equals("Player")){
				if(explosetimer<=1){
					// The player's push is 2 * (5 - distance), given only when explosetimer is at
					// most 1. At distance 3 that is a force of 4.
					GameObject.Find("Player").rigidbody.AddForce(targetdir *(5-Vector3.Distance(other.transform.position,dummypos))*2);
				}
			}
			else{
				if(other.transform.root.GetComponent<CEnemyA2Controller>()!=null){
					bool ischeck=false;
					for(int i=0;i<checks.Count;i++){
						if(checks[i]==other.transform.root.GetComponent<CEnemyA2Controller>()){
							ischeck=true;
						}
					}
					if(!ischeck){
						checks.Add(other.transform.root.GetComponent<CEnemyA2Controller>());
					}
				}
				if(other.GetComponent<CMiddleBossHammer>()!=null){
					other.GetComponent<CMiddleBossHammer>().decreaseHP();
				}
				if(other.name.Equals("Bip01 Head")){
					// The boss takes at most one hit per bomb, and only while the bomb is at z 5
					// or less.
					if(transform.position.z<=5&&canhitboss){
						GameObject.Find("Boss_Robot").GetComponent<CBossCharacter>().decreaseHP();
						canhitboss=false;
					}
						
				}
				else if(other.name.Equals("HitTarget")){
					((CExcutor) other.transform.parent.GetComponent(typeof(CExcutor))).stop();
					other.rigidbody.isKinematic=false;
				other.rigidbody.AddForce(0,400,600);

				}
				else if(other.rigidbody){
					// Other bodies get 10 * (5 - distance) along the direction away from the blast
					// point. At distance 2 that is 30.
					other.rigidbody.AddForce(targetdir*(5-Vector3.Distance(other.transform.position,dummypos))*10);
				}
			}
			isexpolsion=true;
		}
	}
	void OnTriggerExit(Collider other){
	}
}
