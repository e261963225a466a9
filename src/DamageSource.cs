using UnityEngine;

/// <summary>
/// What hurts an entity: aqv is burning, aqw catching fire, aqz falling, which comes from no
/// direction.
/// </summary>
public class DamageSource
{
	public static DamageSource aqv = new DamageSource("burning");

	public static DamageSource aqw = new DamageSource("fire");

	public static DamageSource aqz = new DamageSource("fall");

	public string Name;

	public DamageSource(string _name)
	{
		Name = _name;
	}

	/// <summary>
	/// The direction the damage came from; none for these sources.
	/// </summary>
	public virtual Vector3 GetDirection()
	{
		return Vector3.zero;
	}
}
