using UnityEngine;

/// <summary>
/// Writes the mesh's UV y values and vertex x and y to the log on start.
/// </summary>
public class CTraceWeapon : MonoBehaviour
{
	Vector2[] uv;
	Vector3[] vertecies;
	// Use this for initialization
	void Start () {
		uv = this.GetComponent<MeshFilter>().mesh.uv;
		vertecies = this.GetComponent<MeshFilter>().mesh.vertices;
		
		for(int i = 0 ; i < uv.Length; i++)
		{
			Debug.Log(i + " " + uv[i].y);
		}
		for(int i = 0 ; i < vertecies.Length; i++)
		{
			Debug.Log(i + " " + vertecies[i].x + " " + vertecies[i].y);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
