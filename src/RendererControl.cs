using UnityEngine;

public class RendererControl : EffectController
{
	public Renderer[] renderers = new Renderer[0];
	
	/// <summary>
	/// Shows or hides every assigned renderer; null slots are skipped.
	/// </summary>
	protected override void SetState(bool state)
	{
		base.SetState(state);

		foreach(var rend in renderers)
		{
			if( rend != null )
			{
				rend.enabled = state;
			}
		}
	}
}
