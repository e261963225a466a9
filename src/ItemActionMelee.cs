using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// A blow as the button goes down: it hurts the holder's target when that is in reach, or else
/// damages the first block the holder looks at within reach.
/// </summary>
public class ItemActionMelee : ItemAction
{
	public static DamageSource melee = new DamageSource("melee");

	public int Damage;

	public float BlockDamage;

	public override void ReadFromXml(XmlElement _element)
	{
		base.ReadFromXml(_element);
		Damage = int.Parse(_element.GetAttribute("damage"));
		BlockDamage = float.Parse(_element.GetAttribute("block_damage"), CultureInfo.InvariantCulture);
	}

	public override void ExecuteAction(ItemActionData _data, bool _bReleased)
	{
		LivingEntity holder = _data.invoker;
		if (_bReleased)
		{
			return;
		}
		LivingEntity target = holder.GetTargetIfAttackedNow();
		if (target != null)
		{
			target.DamageEntity(melee, Damage, false);
			return;
		}
		Ray ray = holder.GetLookRay();
		if (Voxel.Raycast(holder.GameWorld, ray.origin, ray.direction, Range, true, false))
		{
			Vector3i pos = Voxel.voxelRayHitInfo.blockPos;
			BlockValue blockValue = holder.GameWorld.GetBlock(pos);
			Block.Blocks[blockValue.Type].DamageBlock(holder.GameWorld, pos, blockValue, BlockDamage, holder.EntityId);
		}
	}
}
