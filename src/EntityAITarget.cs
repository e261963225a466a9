/// <summary>
/// Base for targeting tasks. CanUse keeps the current target while it is alive, within
/// maxXZDistance by DistanceSqrTo and, when sight is needed, seen recently. IsSuitableTarget
/// filters candidates by identity, life, taming, home range, sight and optionally by whether a path
/// reaches them. That path check is cached and only rerun after a short random delay. ResetTask
/// clears the entity's AI target.
/// </summary>
public abstract class EntityAITarget : EntityAITask
{
	protected float maxXZDistance;

	private bool needsLos;

	private bool checkCanNavigate;

	private int targetSearchStatus;

	private int targetSearchDelay;

	private int unseenTicks;

	public EntityAITarget(float _maxXZDistance, bool _needsLos) : this(_maxXZDistance, _needsLos, false)
	{
	}

	public EntityAITarget(float _maxXZDistance, bool _needsLos, bool _checkCanNavigate)
	{
		this.targetSearchStatus = 0;
		this.targetSearchDelay = 0;
		this.unseenTicks = 0;
		this.maxXZDistance = _maxXZDistance;
		this.needsLos = _needsLos;
		this.checkCanNavigate = _checkCanNavigate;
	}

	public override bool CanUse()
	{
		LivingEntity targetEntity = this.entity.getEntityTarget();
		if (targetEntity == null)
		{
			return false;
		}
		if (!targetEntity.IsAlive())
		{
			return false;
		}
		if (this.entity.DistanceSqrTo(targetEntity) > this.maxXZDistance * this.maxXZDistance)
		{
			return false;
		}
		if (this.needsLos)
		{
			if (!this.entity.getEntitySenses().CanSee(targetEntity))
			{
				// unseenTicks counts consecutive calls without sight; the 601st such call drops
				// the target, and any sighting resets the count to 0.
				if (++this.unseenTicks > 600)
				{
					return false;
				}
			}
			else
			{
				this.unseenTicks = 0;
			}
		}
		return true;
	}

	public override void StartExecuting()
	{
		this.targetSearchStatus = 0;
		this.targetSearchDelay = 0;
		this.unseenTicks = 0;
	}

	public override void ResetTask()
	{
		this.entity.setAITarget(null, 0);
	}
	
	protected bool IsSuitableTarget(LivingEntity _entity, bool par2)
	{
		if (_entity == null)
		{
			return false;
		}
		if (_entity == entity)
		{
			return false;
		}
		if (!_entity.IsAlive())
		{
			return false;
		}
		
		// A tamed entity never targets another tamed animal or its own owner.
		if (this.entity is TameableAnimal && ((TameableAnimal)this.entity).IsTamed())
		{
			if (_entity is TameableAnimal && ((TameableAnimal)_entity).IsTamed())
			{
				return false;
			}
			if (_entity == ((TameableAnimal)this.entity).GetOwner())
			{
				return false;
			}
		}
		if (!this.entity.IsWithinHomeDistance(MathUtil.FloorToInt(_entity.PosX), MathUtil.FloorToInt(_entity.PosY), MathUtil.FloorToInt(_entity.PosZ)))
		{
			return false;
		}

		bool canSeeThisEntity = this.entity.getEntitySenses().CanSee(_entity);
		if (this.needsLos && !canSeeThisEntity)
		{
			return false;
		}
		if (this.checkCanNavigate)
		{
			// targetSearchStatus caches the path check: 0 means unknown, 1 means reachable, 2 means
			// unreachable. It resets when targetSearchDelay runs out.
			if (--this.targetSearchDelay <= 0)
			{
				this.targetSearchStatus = 0;
			}
			if (this.targetSearchStatus == 0)
			{
				this.targetSearchStatus = CanEasilyReach(_entity) ? 1 : 2;
			}
			if (this.targetSearchStatus == 2)
			{
				return false;
			}
		}
		return true;
	}
	
	private bool CanEasilyReach(LivingEntity target)
	{
		// Restarts the countdown after which IsSuitableTarget discards the cached result; Next(5)
		// makes it 10 to 14 checks.
		this.targetSearchDelay = 10 + this.entity.GetRandom().Next(5);
		PathFollower path = this.entity.getNavigator().CreatePathToEntity(target);
		if (path == null)
		{
			return false;
		}
		
		PathNode lastPoint = path.GetLastPoint();
		if (lastPoint == null)
		{
			return false;
		}
		
		int dx = lastPoint.X - MathUtil.FloorToInt(target.PosX);
		int dz = lastPoint.Z - MathUtil.FloorToInt(target.PosZ);
		// The path counts as reaching the target if its last node ends within 1.5 blocks
		// horizontally of the target's block: dx = 1, dz = 1 gives 2 and passes, dx = 2 gives 4
		// and fails.
		return (dx * dx + dz * dz) <= 2.25D;
	}
}
