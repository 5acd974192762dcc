/*
 * A NavigationEntity whose transform either follows another transform or sits at a fixed point.
 * While locked on, Update copies the followed position through Math.FlattenY every frame before
 * the base update. SetTo drops the lock and places the transform once.
 */
using UnityEngine;

public class AI_TravelTarget : NavigationEntity {
	Transform transformToFollow;
	
	Transform _trans;
	Transform trans {
		get {
			if( _trans == null ) {
				_trans = transform;
			}
			return _trans;
		}
	}
	
	public void LockOn(Transform transformToFollow) {
		this.transformToFollow = transformToFollow;
	}
	
	public void LockOff() {
		transformToFollow = null;
	}
	
	public void SetTo(Vector3 position) {
		LockOff();
		SetPosition(Math.FlattenY(position));
	}
	
	protected override void Update() {
		if( transformToFollow != null ) {
			SetPosition(Math.FlattenY(transformToFollow.position));
		}
		
		base.Update();
	}
	
	private void SetPosition(Vector3 position) {
		trans.position = position;
	}
}
