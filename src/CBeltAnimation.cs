using UnityEngine;

public class CBeltAnimation : MonoBehaviour {
    Vector2[] uv;
	// Use this for initialization
	void Start () 
	{
        uv = this.GetComponent<MeshFilter>().mesh.uv;
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Shifts the UVs 0.005 per frame with no wrap-around, so the texture must be set to
        // repeat.
        for (int i = 0; i < uv.Length; i++)
        {
            uv[i].x += 0.005f;
        }
        this.GetComponent<MeshFilter>().mesh.uv = uv;
	}
}
