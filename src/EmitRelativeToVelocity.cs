using UnityEngine;

/// <summary>
/// While enabled, emits particles from the emitter on this object in proportion to how far the
/// object moves, so a moving effect (e.g. a burning, running character) leaves a trail.
/// </summary>
public class EmitRelativeToVelocity : MonoBehaviour
{
	/// <summary>
	/// Particles emitted for every unit the object travels.
	/// </summary>
	public float particlesPerUnit = 2f;

	Vector3 lastPosition;
	float owed;

	void OnEnable()
	{
		lastPosition = transform.position;
		owed = 0;
	}

	void Update()
	{
		Vector3 position = transform.position;
		owed += (position - lastPosition).magnitude * particlesPerUnit;
		lastPosition = position;

		int count = Mathf.FloorToInt(owed);
		if (count > 0)
		{
			particleEmitter.Emit(count);
			owed -= count;
		}
	}
}
