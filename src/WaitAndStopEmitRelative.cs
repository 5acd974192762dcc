/*
 * Enables an EmitRelativeToVelocity component on StartUp and disables it when the delayed stop
 * completes.
 */
using UnityEngine;

public class WaitAndStopEmitRelative : WaitAndStopEmit {

	public EmitRelativeToVelocity emitRelative;
	
	protected override void OnStart() {
		base.OnStart();
		emitRelative.enabled = true;
	}
	
	protected override void OnStop() {
		base.OnStop();
		emitRelative.enabled = false;
	}
}
