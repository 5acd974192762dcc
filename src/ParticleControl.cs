using UnityEngine;

public class ParticleControl : EffectController
{
	public ParticleEmitter[] emitters = new ParticleEmitter[0];
	
	/// <summary>
	/// Switches emission on every assigned emitter; null slots are skipped.
	/// </summary>
	protected override void SetState(bool state)
	{
		base.SetState(state);
		
		foreach(var emitter in emitters)
		{
			if( emitter != null )
			{
				emitter.emit = state;
			}
		}
	}
}
