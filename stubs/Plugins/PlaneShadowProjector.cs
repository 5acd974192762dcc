// Stand-in for the third-party shadow projector script the game bundled: only exists and switches on and off (nothing is drawn).
using UnityEngine;

/// <summary>
/// A blob shadow cast onto the ground plane under its object while enabled.
/// </summary>
public class PlaneShadowProjector : MonoBehaviour
{
}
