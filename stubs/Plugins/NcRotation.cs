// Stands in for NcRotation of the FXMaker effect package. A plain stand-in: a component with no members.
using UnityEngine;

public class NcRotation : MonoBehaviour {}
