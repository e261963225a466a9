using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Takes as target the nearest living entity of a class within reach that the target rules
/// accept, looking on one tick in _chance (every tick for 0).
/// </summary>
public class EAISetNearestEntityAsTarget : EntityAITarget
{
	private Type targetClass;

	private int chance;

	private LivingEntity targetEntity;

	public EAISetNearestEntityAsTarget(Type _targetClass, float _distance, int _chance, bool _bNeedsLos) : base(_distance, _bNeedsLos)
	{
		targetClass = _targetClass;
		chance = _chance;
	}

	public override bool ShouldExecute()
	{
		if (chance > 0 && entity.GetRandom().Next(chance) != 0)
		{
			return false;
		}
		List<LivingEntity> candidates = world.Entities.Values.OfType<LivingEntity>().Where(e => targetClass.IsInstanceOfType(e) && entity.DistanceSqrTo(e) <= maxXZDistance * maxXZDistance).ToList();
		candidates.Sort(new EntityDistanceComparer(this, entity));
		targetEntity = candidates.FirstOrDefault(e => IsSuitableTarget(e, false));
		return targetEntity != null;
	}

	public override void StartExecuting()
	{
		entity.setAITarget(targetEntity, 0);
		base.StartExecuting();
	}
}
