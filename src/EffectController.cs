/*
 * Base for effects switched on and off: Enable and Disable call SetState only when the activated
 * flag changes, and subclasses override SetState to act.
 */
using UnityEngine;

public class EffectController : MonoBehaviour
{
	public bool startActivated = true;
	public bool unparentOnDestroy = true;
	
	bool _activated = true;
	public bool activated
	{
		get { return _activated; }
		private set { _activated = value; }
	}
	
	void Awake()
	{
		// Sets the flag without calling SetState, so the controlled parts are left as they start.
		activated = startActivated;
	}
	
	public void Enable()
	{
		if( !activated )
		{
			SetState(true);
			activated = true;
		}
	}
	
	public void Disable()
	{
		if( activated )
		{
			SetState(false);
			activated = false;
		}
	}
	
	void OnSafeDestroy()
	{
		if( unparentOnDestroy )
		{
			var trans = transform;
			if( trans != null )
			{
				trans.parent = null;
			}
		}
	}
	
	protected virtual void SetState(bool state)
	{}
}
