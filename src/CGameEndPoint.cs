using UnityEngine;

/// <summary>
/// Marks a stage's end: its x is where the stage ends and its name is the stage's name.
/// </summary>
public class CGameEndPoint : MonoBehaviour {
}
