using UnityEngine;

/// <summary>
/// The distances round its target that a melee fighter keeps while it waits for its turn: it
/// advances when farther than maxSweetRange, falls back when nearer than minSweetRange.
/// </summary>
public class AI_I_TestMeleeRange : AI_Info
{
	[System.Serializable]
	public class MeleeRange
	{
		public float minimumRange = 0.5f;
		public float minSweetRange = 1.0f;
		public float maxSweetRange = 1.5f;
		public float maximumRange = 2.5f;
	}

	public MeleeRange meleeRange = new MeleeRange();
}
