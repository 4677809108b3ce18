using UnityEngine;

/// <summary>
/// Shows a number with digit images: child i shows the digit of the place 10^i (child 0 the units)
/// by offsetting its texture along a strip of the ten digits 0-9; places above the number's highest
/// digit are hidden.
/// </summary>
public class CImageNumber : MonoBehaviour {
	public void setnumber(int n){
		int place = 1;
		for(int i=0; i<transform.childCount; i++){
			GameObject digit = transform.GetChild(i).gameObject;
			digit.SetActive(i == 0 || n >= place);
			digit.GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((n / place) % 10 * 0.1f, 0);
			place *= 10;
		}
	}
}
