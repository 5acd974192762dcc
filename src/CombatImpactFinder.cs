/*
 * Estimates where and in which direction a weapon swing struck. An ImpactProbe tracks each probe
 * transform's position at this LateUpdate and the one before. SetLethal resets the probes and
 * enables the component, so tracking runs only while lethal. CalculateImpact linecasts each
 * probe's path from its previous position to one frame past its current position and returns the
 * first hit on impactLayers. If nothing is hit, it falls back to the finder's own position and the
 * first probe's flattened motion.
 */
using UnityEngine;
using System.Collections.Generic;

public struct CombatImpactInfo
{
	public Vector3 impactPoint;
	public Vector3 impactVector;
	
	public CombatImpactInfo(Vector3 impactPoint, Vector3 impactVector)
	{
		this.impactPoint = impactPoint;
		this.impactVector = impactVector;
	}
}

// impact finder is used to calculate where the sword should even have hit an enemy
// it's quite possible that the enemy intersects because the sword sweeps in a car that 
// is long and intersecting with the enemy, but the intention was a slash against an enemy's head
public class CombatImpactFinder : MonoBehaviour {

	public LayerMask impactLayers;

	private Transform _trans;
	Transform trans{
		get{
			if(_trans == null){
				_trans = transform;
			}
			return _trans;
		}
	}

	public Transform[] probes;
	private List<ImpactProbe> impactProbes = new List<ImpactProbe>();

	public class ImpactProbe {
		private Transform _trans;
		private Vector3 prevPos;
		private Vector3 curPos;
		
		public ImpactProbe(Transform transform) {
			_trans = transform;
		}
		
		public Transform trans { get { return _trans; } }
		
		public Vector3 currentPos { get { return curPos; } }
		public Vector3 previousPos { get { return prevPos; } }
		/// <summary>
		/// Extrapolates one step ahead: previous (0,0,0) and current (0,0,1) give (0,0,2), so the
		/// linecast covers two frames of motion.
		/// </summary>
		public Vector3 endPos { get { return curPos + (curPos - prevPos); } }
		
		public void Update() {
			prevPos = curPos;
			curPos = trans.position;
		}
		
		public void Reset() {
			// Both positions start at the current position, so the first path after SetLethal has
			// zero length instead of carrying motion left over from before.
			prevPos = trans.position;
			curPos = trans.position;
		}
	}

	public float swordLength = 1.3f;

	void Start()
	{
		for(int i = 0; i < probes.Length; i++) {
			ImpactProbe probe = new ImpactProbe(probes[i]);
			impactProbes.Add(probe);
		}
	}
	
	
	public void SetLethal() {
		ResetProbes();
		enabled = true;
	}
	
	public void SetUnlethal() {
		enabled = false;
	}

	void LateUpdate()
	{
		UpdateProbes();
	}

	private void UpdateProbes()
	{
		foreach(ImpactProbe impactProbe in impactProbes) {
			impactProbe.Update();
		}
	}
	
	private void ResetProbes()
	{
		foreach(ImpactProbe impactProbe in impactProbes) {
			impactProbe.Reset();
		}
	}
	
	public CombatImpactInfo CalculateImpact()
	{
		// send lines from impact point to the previous position of the impact point
		for(int i = 0; i < impactProbes.Count; i++) {
			ImpactProbe impactProbe = impactProbes[i];
			
			Debug.DrawLine(impactProbe.previousPos, impactProbe.endPos, Color.blue);
			Debug.DrawLine(impactProbe.endPos, impactProbe.endPos + impactProbe.trans.right * 0.2f, Color.green);
			
			Vector3 lineStart = impactProbe.previousPos;
			Vector3 lineEnd = impactProbe.endPos;
			RaycastHit hit;
			
			// Probes are tried in array order, so when several paths hit, the earliest probe
			// decides the result.
			if(Physics.Linecast(lineStart, lineEnd, out hit, impactLayers)) {
				Debug.DrawLine(lineStart, hit.point, Color.red);
				// The vector is the probe's last frame of motion, from its previous position to
				// its current one.
				return new CombatImpactInfo(hit.point, impactProbe.currentPos - lineStart);
			}
		}
		
		if(impactProbes.Count == 0) {
			// With no probes, the finder's own position and forward direction are used.
			return new CombatImpactInfo(trans.position, trans.forward);
		}
		
		// otherwise, make a best guess
		ImpactProbe tip = impactProbes[0];
		// Flattened to horizontal; if the first probe has not moved, this vector is zero.
		Vector3 impactVector = Math.FlattenY(tip.currentPos - tip.previousPos);
		return new CombatImpactInfo(trans.position, impactVector);
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.white;

		Gizmos.DrawLine(trans.position, trans.position + trans.right * 0.1f);
		Gizmos.DrawLine(trans.position, trans.position - trans.right * 0.1f);
		
		Gizmos.DrawLine(trans.position + trans.right * 0.03f, trans.position + (trans.forward * swordLength));
		Gizmos.DrawLine(trans.position - trans.right * 0.03f, trans.position + (trans.forward * swordLength));
		
		Gizmos.DrawLine(trans.position + trans.right * 0.01f, trans.position - (trans.forward * 0.2f) + trans.right * 0.01f);
		Gizmos.DrawLine(trans.position - trans.right * 0.01f, trans.position - (trans.forward * 0.2f) - trans.right * 0.01f);
		Gizmos.DrawLine(trans.position - (trans.forward * 0.2f) - trans.right * 0.01f, trans.position - (trans.forward * 0.2f) + trans.right * 0.01f);

		foreach(Transform pr in probes) {
			Gizmos.DrawWireSphere(pr.position, 0.02f);
		}
	}
}
