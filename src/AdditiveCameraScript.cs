/*
 * Base for effects that add a position offset after the camera layers have been blended.
 */
using UnityEngine;

public abstract class AdditiveCameraScript : MonoBehaviour
{
    public abstract void GetPositionOffset(ref Vector3 offset, Vector3 fwd, Vector3 up);
}
