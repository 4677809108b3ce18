/*
 * Runs a ground chaser as a state machine. State -1 waits for the player's x to lie between 51 and
 * 149, and state 0 places the chaser, faces it and enables gravity. State 1 runs it toward the
 * player, with speed rising 0.0001 each second. It drops back to -1 when more than 10 away on x or
 * when fallen to y -3; only the fall also resets speed. reset() parks it at x 1400 when the player
 * is back at or before x 51 or the player's reset flag is set.
 */
using UnityEngine;

public class CChasterScripts : MonoBehaviour {
	double starttime;
	int dir;
	GameObject player;
	int state=-1;
	double speedtime;
	float maxappear=149f;
	float minappear=51f;
	float speed=0.015f;
	void Start () {
		starttime=System.DateTime.Now.Ticks/10000;

		player=GameObject.Find("Player");

		// At level 2 the animation gains 0.5 speed and the mass becomes 1 + 2 * 4 = 9.
		animation["Take 001"].speed+=CLevelScripts.Instance.level*0.25f;
		rigidbody.mass=1+CLevelScripts.Instance.level*4;
	}
	
	void Update () {

		bool ispause = false;
		if (!CUVAni.Instance.isdone) {
			ispause = true;
		}
		if (!ispause) {
			if(GameObject.Find("Player").GetComponent<CCharacterController>().reset){
				reset ();
			}
			if (state < 0) {
				if (player.transform.position.x > minappear) {
					if (player.transform.position.x < maxappear) {
						state = 0;
					}
				}
			} else if (state == 0) {
				rigidbody.velocity = new Vector3 (0, 0f, 0);
				rigidbody.angularVelocity = new Vector3 (0, 0, 0);
				// It always appears 6 units right of the player, then faces and runs toward it.
				transform.position = new Vector3 (player.transform.position.x + 6, 6, 6);

				if (transform.position.x > player.transform.position.x) {
					dir = 1;
					transform.rotation = new Quaternion ();
					transform.Rotate (0, -90, 0);
				} else if (transform.position.x < player.transform.position.x) {
					dir = -1;
					transform.rotation = new Quaternion ();
					transform.Rotate (0, 90, 0);
				}
		
				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;
				state = 1;
				// speedtime marks the last speed increase, so the checks below add 0.0001 once per
				// 1000 ms.
				speedtime=System.DateTime.Now.Ticks/10000;
			} else {
				if(System.DateTime.Now.Ticks/10000-speedtime>1000){
					speed+=0.0001f;
					speedtime=System.DateTime.Now.Ticks/10000;
				}
				// The step is speed * elapsed ms * (0.075 + 0.03 * level) toward -x * dir. With
				// dir 1 the chaser moves toward lower x.
				transform.position += (Vector3.left) * speed * (float)(System.DateTime.Now.Ticks/10000 - starttime)*(0.075f+CLevelScripts.Instance.level*0.03f)*dir;
				if (Mathf.Abs (player.transform.position.x - transform.position.x) > 10) {
					state = -1;
				} 
				else if(transform.position.y<=-3){
					state=-1;
					speed=0.015f;
				}
				if(player.transform.position.x<=minappear){
					reset ();
				}
			}
		}
		starttime=System.DateTime.Now.Ticks/10000;
	}
	public void reset(){
		rigidbody.velocity=new Vector3(0,0,0);
		transform.position=new Vector3(1400,0,0);
		rigidbody.useGravity=false;
		speed=0.015f;
		state=-1;
	}
}
