using UnityEngine;

/// <summary>
/// What hurts an entity: Burning, catching Fire, and a Fall, which comes from no direction.
/// </summary>
public class DamageSource
{
	public static DamageSource Burning = new DamageSource("burning");

	public static DamageSource Fire = new DamageSource("fire");

	public static DamageSource Fall = new DamageSource("fall");

	public string Name;

	public DamageSource(string _name)
	{
		Name = _name;
	}

	public DamageSource(EnumDamageSourceType _type) : this(_type.ToString())
	{
	}

	/// <summary>
	/// The direction the damage came from; none for these sources.
	/// </summary>
	public virtual Vector3 GetDirection()
	{
		return Vector3.zero;
	}

	public string GetSourceName()
	{
		return Name;
	}

	/// <summary>
	/// The entity that did the damage; -1 for none.
	/// </summary>
	public virtual int GetSourceEntityId()
	{
		return EntityBase.NoEntityId;
	}

	public virtual string GetDamageText()
	{
		return null;
	}

	public virtual Vector3 GetHitPosition()
	{
		return Vector3.zero;
	}

	public virtual Vector2 GetDamageHit()
	{
		return Vector2.zero;
	}
}
