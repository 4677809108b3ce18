using UnityEngine;

/// <summary>
/// One possible item of a recycle box: its weight and its item index (below 100 an inventory
/// piece, 103 gold).
/// </summary>
public class CRecycleBoxAtrribute : MonoBehaviour {
	public int chance;
	public int index;
}
