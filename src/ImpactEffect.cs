/*
 * Estimates where a weapon swing struck and starts an effect there. The coroutine samples the
 * transform's position and forward now and again at end of frame. It casts rays of swordLength
 * along the first sample, the average of the two and the second sample, then passes the first hit
 * to DoEffect, which subclasses override.
 */
using UnityEngine;
using System;
using System.Collections;

public class ImpactEffect : MonoBehaviour
{
    private Transform _trans;

    protected Transform trans
    {
        get
        {
            if (_trans == null)
            {
                _trans = this.transform;
            }

            return _trans;
        }
    }

    private Combatant _owner;

	public bool debugBlood = false;
    public float swordLength = 1.3f;
    public LayerMask weaponHitLayer;

    /// <summary>
    /// Found in this object's parents on first use and cached once it is non-null.
    /// </summary>
    protected Combatant owner
    {
        get
        {
            if (_owner == null)
            {
                _owner = this.transform.GetComponentInParents<Combatant>();
            }

            return _owner;
        }
    }

	public void SpawnEffect()
	{
        this.StartCoroutine(this.CalculateImpactPoint());
	}

	public virtual IEnumerator CalculateImpactPoint()
	{
		Transform trans = this.transform;
		Vector3 aPos = trans.position;
        Vector3 aForward = trans.forward * swordLength;

		// The second sample is read at end of frame, so movement later in this frame falls between
		// the two rays.
		yield return new WaitForEndOfFrame();

        Vector3 bPos = trans.position;
        Vector3 bForward = trans.forward * swordLength;

        Vector3 avgPos = Math.Average(aPos, bPos);
        Vector3 avgForward = Math.Average(aForward, bForward);

        Debug.DrawLine(aPos, aPos + aForward, Color.white);
        Debug.DrawLine(bPos, bPos + bForward, Color.white);
        Debug.DrawLine(avgPos, avgPos + avgForward, Color.green);

		bool isHit = false;
		Vector3 hitPosition = Vector3.zero;

		RaycastHit hit;
        // The rays are tried in order and the first hit wins. The point is pushed 0.5 units
        // against the surface normal, so a hit at (0,1,0) with normal (0,0,1) gives (0,1,-0.5).
        if (Physics.Raycast(aPos, aForward, out hit, swordLength, weaponHitLayer.value))
		{
            Debug.DrawLine(aPos, hit.point, Color.red);
			hitPosition = hit.point - (hit.normal * 0.5f);
			isHit = true;
		}	
        else if (Physics.Raycast(avgPos, avgForward, out hit, swordLength, weaponHitLayer.value))
        {
            Debug.DrawLine(avgPos, hit.point, Color.red);
            hitPosition = hit.point - hit.normal * 0.5f;
            isHit = true;
        }	
		else if (Physics.Raycast(bPos, bForward, out hit, swordLength, weaponHitLayer.value))
		{
            Debug.DrawLine(bPos, hit.point, Color.red);
			hitPosition = hit.point - (hit.normal * 0.5f);
			isHit = true;
		}	

		if (isHit)
		{
			this.StartCoroutine(this.DoEffect(hitPosition));
		}

		// When debugBlood is set, the editor pauses after each test so the drawn rays can be
		// inspected.
		if (debugBlood)
		{
			Debug.Log("Break!", this.gameObject);
			Debug.Break();
		}
		yield break;
	}

	/// <summary>
	/// The default does nothing.
	/// </summary>
	public virtual IEnumerator DoEffect(Vector3 hitPosition)
	{
		yield break; 
	}
}
