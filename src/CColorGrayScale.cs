/*
 * At Start, replaces the shader on every material of this object's MeshRenderer and
 * SkinnedMeshRenderer, where present. The replacement is the shader named GrayScale.
 */
using UnityEngine;

public class CColorGrayScale : MonoBehaviour {
	void Start () {
		if (GetComponent<MeshRenderer> () != null) {
			for(int i=0;i<GetComponent<MeshRenderer>().materials.Length;i++){
				GetComponent<MeshRenderer>().materials[i].shader=Shader.Find("GrayScale");
			}
		}
		if (GetComponent<SkinnedMeshRenderer> () != null) {
			for(int i=0;i<GetComponent<SkinnedMeshRenderer>().materials.Length;i++){
				GetComponent<SkinnedMeshRenderer>().materials[i].shader=Shader.Find("GrayScale");
			}
		}
	}
	
	void Update () {
		
	}
}
