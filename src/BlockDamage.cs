/// <summary>
/// A block that hurts the entities in it by its Damage property.
/// </summary>
public class BlockDamage : Block
{
	public static DamageSource blockDamage = new DamageSource("block");

	protected int damage;

	public override void Register()
	{
		base.Register();
		damage = Properties.GetInt("Damage");
	}

	public override void OnEntityWalking(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _entity)
	{
		base.OnEntityWalking(_world, _x, _y, _z, _blockValue, _entity);
		DamageFromEntity(_world, new Vector3i(_x, _y, _z), _blockValue, _entity);
	}

	/// <summary>
	/// True when it hurt the entity.
	/// </summary>
	public virtual bool DamageFromEntity(Chunk2 _world, Vector3i _blockPos, BlockValue _blockValue, EntityBase _targetEntity)
	{
		return _targetEntity is LivingEntity && _targetEntity.DamageEntity(blockDamage, damage, false);
	}
}
