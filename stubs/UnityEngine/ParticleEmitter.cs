// Part of the stand-in for the Unity engine: the legacy particle emitter as a data holder (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A legacy particle emitter's settings. Only Emit makes particles: each lives a random energy between
	/// minEnergy and maxEnergy seconds, and particleCount counts the ones still alive.
	/// </summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public Vector3 localVelocity;

		readonly List<float> deathTimes = new List<float>();

		/// <summary>The particles alive now.</summary>
		public int particleCount
		{
			get
			{
				deathTimes.RemoveAll(t => t <= Time.time);
				return deathTimes.Count;
			}
		}

		/// <summary>Emits a random number of particles between minEmission and maxEmission.</summary>
		public void Emit()
		{
			Emit(Mathf.FloorToInt(Random.Range(minEmission, maxEmission) + 0.5f));
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				deathTimes.Add(Time.time + Random.Range(minEnergy, maxEnergy));
		}
	}
}
