/*
 * Each frame, flies this object forward at a speed set by throttle and turns it by steering, at
 * rotationSpeed degrees per second at full steering.
 */
using UnityEngine;

public class PegasusMovementController : MonoBehaviour
{
	public PegasusInput input;

	public float actualMoveSpeed
	{
		get
		{
			// Negative throttle scales the brake and any other value scales the boost. With the
			// defaults, throttle -1 gives 5 - 3 = 2 and throttle 1 gives 5 + 3 = 8.
			var brakeBoost = input.throttle < 0.0f ? brake : boost;

			return defaultMoveSpeed + input.throttle * brakeBoost;
		}
	}
	public float defaultMoveSpeed = 5.0f;
	public float boost = 3.0f;
	public float brake = 3.0f;

	public float rotationSpeed = 3.0f;

	private Transform _trans;
	public Transform trans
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

	public void Update()
	{
		// Rotate the trans
		trans.Rotate(trans.up, rotationSpeed * Time.deltaTime * input.steering);

		// Move the trans
		trans.position += trans.forward * actualMoveSpeed * Time.deltaTime;
	}
}
