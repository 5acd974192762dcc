using UnityEngine;

/// <summary>
/// The point on a character that lightning bolts strike; it usually follows a bone of the character.
/// </summary>
public class LightningConductor : MonoBehaviour
{
	Transform _trans;

	public Transform cachedTransform
	{
		get
		{
			if (_trans == null)
			{
				_trans = transform;
			}
			return _trans;
		}
	}
}
