/*
 * Reports grounded state with a short grace period, and records the tag of the surface just below
 * the character.
 */
using UnityEngine;
using System.Collections;

public class CharacterGroundedChecker : GroundedChecker
{
	public override bool isGrounded { get; protected set; }
	public float keepGroundedFor = 0.01f;
	private Character _character;
	public Character character
	{
		get
		{
			if(_character == null)
			{
				_character = GetComponentInChildren<Character>();
			}
			return _character;
		}
	}
	public bool isGroundedRaw
	{
		get { return character.controller.isGrounded; }
	}
	
	private void Awake()
	{
		StartCoroutine(CheckGrounded());
	}
	
	private IEnumerator CheckGrounded()
	{
		Timer t = new Timer(0);
		while(true)
		{
			GetSurfaceTag();
			if(isGroundedRaw)
			{
				isGrounded = true;
			}
			else if(isGrounded)
			{
				// After the character leaves the ground, the flag stays true until keepGroundedFor
				// seconds pass without contact. Regaining contact before then keeps it true.
				t = new Timer(keepGroundedFor);
				while(t && !isGroundedRaw) yield return null;
				if(t.expired) isGrounded = false;
			}
			yield return null;
		}
	}
	
	private void GetSurfaceTag()
	{
		RaycastHit hit;
		// The ray reaches 0.1 units down from the root. When nothing is hit, the previous tag is
		// kept.
		if(Physics.Raycast(character.rootTransform.position, -Vector3.up, out hit, 0.1f))
		{
			_currentSurfaceTag = hit.transform.gameObject.tag;
		}
	}
}
