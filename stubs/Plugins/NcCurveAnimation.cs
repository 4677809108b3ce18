// Stands in for NcCurveAnimation of the FXMaker effect package. A plain stand-in: a component with no members.
using UnityEngine;

public class NcCurveAnimation : MonoBehaviour {}
