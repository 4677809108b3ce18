using UnityEngine;

/// <summary>
/// The sub menu (UI_SubMenu). It stays active itself, so that it can still be found, and shows its
/// menus as children.
/// </summary>
public class CUI_SubMenu : MonoBehaviour {
	/// <summary>
	/// Hides every open menu of the sub menu.
	/// </summary>
	public void closemenu(){
		for(int i=0; i<transform.childCount; i++){
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
}
