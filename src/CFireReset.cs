using UnityEngine;

/// <summary>
/// Marker on objects whose contact resets fire (tested by CChaserScripts and CAdvanceRobot).
/// </summary>
public class CFireReset : MonoBehaviour {
}
