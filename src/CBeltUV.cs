/*
 * Scrolls this mesh's texture sideways by a fixed step each frame, but only while the shared
 * CUVAni instance reports isdone.
 */
using UnityEngine;

public class CBeltUV : MonoBehaviour {

	private Vector2 uv;
	// Use this for initialization
	void Start () 
	{
	}

	void Update()
	{
		bool ispause=false;
		if(!CUVAni.Instance.isdone)
		{
			ispause=true;
		}
		if (ispause==false)
		{
			// The offset grows without bound, 0.003 per frame, so the scroll speed depends on
			// frame rate.
			uv.x +=0.003f;
			GetComponent<MeshRenderer>().material.mainTextureOffset=uv;
		}
	}
}
