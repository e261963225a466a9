using UnityEngine;

/// <summary>
/// Damage an entity did, as it arrives from the other side: from which entity and direction,
/// with its text and where it hit.
/// </summary>
public class EntityDamageSource : DamageSource
{
	private EntityBase sourceEntity;

	private Vector3 direction;

	private string damageText;

	private Vector3 hitPosition;

	private Vector2 damageHit;

	public EntityDamageSource(string _name, EntityBase _sourceEntity, Vector3 _direction, string _damageText, Vector3 _hitPosition, Vector2 _damageHit) : base(_name)
	{
		sourceEntity = _sourceEntity;
		direction = _direction;
		damageText = _damageText;
		hitPosition = _hitPosition;
		damageHit = _damageHit;
	}

	public override Vector3 GetDirection()
	{
		return direction;
	}

	public override int GetSourceEntityId()
	{
		return sourceEntity != null ? sourceEntity.EntityId : EntityBase.NoEntityId;
	}

	public override string GetDamageText()
	{
		return damageText;
	}

	public override Vector3 GetHitPosition()
	{
		return hitPosition;
	}

	public override Vector2 GetDamageHit()
	{
		return damageHit;
	}
}
