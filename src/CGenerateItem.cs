using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-zone item odds for CMainLogic's belt, in the order the runner meets the zones. Lazy
/// singleton; with no zones the fixed odds are used.
/// </summary>
public class CGenerateItem : MonoBehaviour {
	private static CGenerateItem _instance;
	public static CGenerateItem Instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType(typeof(CGenerateItem)) as CGenerateItem;
				if(_instance == null){
					_instance = new GameObject("GenerateItem").AddComponent<CGenerateItem>();
				}
			}
			return _instance;
		}
	}
	public List<CGeneItem> gitems = new List<CGeneItem>();
}
