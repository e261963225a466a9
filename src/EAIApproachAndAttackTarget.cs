using UnityEngine;

/// <summary>
/// The AIBase version that moves to and attacks a specified target
/// </summary>
public class EAIApproachAndAttackTarget : EntityAITask
{
	/// <summary>
	/// The entity's target
	/// </summary>
	private LivingEntity theTarget;

	private int attackTimeout;

	private bool useMemory;

	private System.Type detectTypeClass;

	private int updatePathDelay;

	private bool canSeeTarget;

	private bool attackedTargetThisRound;

	public EAIApproachAndAttackTarget() : this(false)
	{
	}

	public EAIApproachAndAttackTarget(bool _useMemory)
	{
		this.attackTimeout = 0;
		this.useMemory = _useMemory;
		// Mutex bits 3 match the walking tasks such as EAIApproachSpot, so this task excludes them
		// while running.
		this.MutexBits = 3;
	}

	public override void ReceiveMessage(string _className)
	{
		// An unknown class name gives a null type, which disables the target type filter in
		// ShouldExecute.
		this.detectTypeClass = System.Type.GetType(_className);
	}

	public override bool ShouldExecute()
	{
		this.theTarget = this.entity.getEntityTarget();
		bool result;
		if (this.theTarget == null)
		{
			result = false;
		}
		else if (this.detectTypeClass != null && !this.detectTypeClass.IsAssignableFrom(this.theTarget.GetType()))
		{
			result = false;
		}
		else if (!this.entity.getNavigator().IsIdle() && --this.updatePathDelay >= 0)
		{
			result = false;
		}
		else
		{
			// Re-arms the wait to 10 to 29 ticks between path requests.
			this.updatePathDelay = this.entity.GetRandom().Next(20) + 10;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns whether an in-progress EntityAIBase should continue executing
	/// </summary>
	public override bool CanUse()
	{
		this.theTarget = this.entity.getEntityTarget();
		bool result;
		if (this.theTarget == null)
		{
			result = false;
		}
		else if (!this.theTarget.IsAlive())
		{
			result = false;
		}
		else if (!this.useMemory)
		{
			// Without memory, the chase continues only while a path exists or an attack landed
			// this round.
			result = (!this.entity.getNavigator().IsIdle() || this.attackedTargetThisRound);
		}
		else
		{
			result = this.entity.CanMove(MathUtil.FloorToInt(this.theTarget.PosX), MathUtil.FloorToInt(this.theTarget.PosY), MathUtil.FloorToInt(this.theTarget.PosZ));
		}
		return result;
	}

	/// <summary>
	/// Execute a one shot task or start executing a continuous task
	/// </summary>
	public override void StartExecuting()
	{
		// Aims one unit above the target's position.
		PathFinderThread.Instance.FindPath(this.entity, this.theTarget.GetPosition() + Vector3.up, this.entity.GetApproachSpeed(), this);
		this.updatePathDelay = 0;
	}

	/// <summary>
	/// Resets the task
	/// </summary>
	public override void ResetTask()
	{
		this.theTarget = null;
		this.attackedTargetThisRound = false;
		this.entity.getNavigator().ClearPath();
	}

	/// <summary>
	/// Updates the task
	/// </summary>
	public override void UpdateTask()
	{
		if (this.theTarget == null)
		{
			return;
		}
		// Path refresh pauses while in attack range, and otherwise repeats every 10 to 24 ticks.
		if (!this.attackedTargetThisRound && --this.updatePathDelay <= 0)
		{
			this.updatePathDelay = 10 + this.entity.GetRandom().Next(15);
			PathFinderThread.Instance.FindPath(this.entity, this.theTarget.GetPosition() + Vector3.up, this.entity.GetApproachSpeed(), this);
		}
		if (!this.entity.Climbing)
		{
			this.canSeeTarget = this.entity.getEntitySenses().CanSee(this.theTarget);
			bool pathDone = false;
			if (this.entity.getNavigator().GetCurrentPath() == null || this.entity.getNavigator().GetCurrentPath().IsFinished())
			{
				pathDone = true;
			}
			float distanceSqr = this.entity.DistanceSqrTo(this.theTarget.PosX, this.theTarget.EntityBox.minY, this.theTarget.PosZ);
			// An item with no attack action reaches nothing, so the entity only approaches.
			float attackRangeSqr = (this.entity.inventory.holdingItem.AttackAction != null) ? this.entity.inventory.holdingItem.AttackAction.Range * this.entity.inventory.holdingItem.AttackAction.Range : 0f;
			// Inner radius is 70% of attack range; for range 2, attackRangeSqr = 4 and innerRangeSqr =
			// 1.96, so the path is cleared within 1.4 units.
			float innerRangeSqr = attackRangeSqr * 0.7f * 0.7f;
			if (distanceSqr > attackRangeSqr)
			{
				// Out of range with no path left and a breakable block ahead, the target counts as
				// unseen so the look point is cleared.
				this.canSeeTarget = (this.canSeeTarget && (!pathDone || !EAIBreakBlock.CheckForFoundBreakBlock(this.entity)));
				this.entity.SetLookPosition(this.canSeeTarget ? this.theTarget.getHeadPosition() : Vector3.zero);
				this.attackedTargetThisRound = false;
			}
			else
			{
				this.entity.SetLookPosition(this.canSeeTarget ? this.theTarget.getHeadPosition() : Vector3.zero);
				this.entity.FaceEntity(this.theTarget, 30f, 30f);
				if (this.entity.inventory.holdingItem.AttackAction != null)
				{
					LivingEntity targetIfAttackedNow = this.entity.GetTargetIfAttackedNow();
					// Attacks only if the current swing would actually hit this target and nothing
					// else.
					if (targetIfAttackedNow != this.theTarget)
					{
						return;
					}
					this.attackedTargetThisRound = true;
					if (distanceSqr <= innerRangeSqr)
					{
						this.entity.getNavigator().ClearPath();
					}
					this.attackTimeout = Mathf.Max(this.attackTimeout - 1, 0);
					if (this.attackTimeout <= 0)
					{
						// Attack(false) then Attack(true) forms one swing; the timeout is set only
						// when the swing starts.
						if (this.entity.Attack(false))
						{
							this.attackTimeout = this.entity.GetAttackTimeoutTicks();
							this.entity.Attack(true);
						}
					}
				}
			}
		}
	}

	public override string ToString()
	{
		return base.ToString() + ": " + ((this.theTarget != null) ? this.theTarget.name : "null") + " see: " + (this.canSeeTarget ? "Y" : "N");
	}
}
