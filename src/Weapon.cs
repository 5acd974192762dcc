using UnityEngine;

public class Weapon : MonoBehaviour
{
	/// <summary>
	/// The damage amount.
	/// </summary>
	public float damage = 10.0f;

	/// <summary>
	/// The type of the damage.
	/// </summary>
	public DamageType damageType;

	public GameObject owner;

	private Transform _trans;

	#region script

	public Combatant combatant { get; private set; }

	/// <summary>
	/// Sets the owner of the weapon
	/// </summary>
	/// <param name="owner">Owner.</param>
	public void SetOwner(GameObject owner)
	{
		this.owner = owner;

		// The combatant is looked up again on every owner change, so damageInfo always credits the
		// current owner.
		combatant = owner.GetComponentInChildren<Combatant>();
	}

	/// <summary>
	/// Damage info to attack with.
	/// </summary>
	public DamageInfo damageInfo
	{
		// A new DamageInfo is built on every read, so it picks up the current damage, type and
		// combatant.
		get { return new DamageInfo(damageType, damage, combatant); }
	}

	public Transform trans
	{
		get
		{
			if(_trans == null)
			{
				_trans = transform;
			}

			return _trans;
		}
	}

	private void Awake()
	{
		// The owner may be assigned in the inspector; without one, combatant stays null until
		// SetOwner is called.
		if(owner != null)
		{
			combatant = owner.GetComponentInChildren<Combatant>();
		}
	}

	#endregion
}
