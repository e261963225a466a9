using UnityEngine;

/// <summary>
/// The AIBase version that moves to and attacks a specified target
/// </summary>
public class EAIApproachAndAttackTarget : EAIBase
{
	/// <summary>
	/// The entity's target
	/// </summary>
	private EntityAlive theTarget;

	private int attackTimeout;

	private bool useMemory;

	private System.Type detectTypeClass;

	private int updatePathDelay;

	private bool canSeeTarget;

	private bool attackedTargetThisRound;

	public EAIApproachAndAttackTarget() : this(false)
	{
	}

	public EAIApproachAndAttackTarget(bool par3)
	{
		this.attackTimeout = 0;
		this.useMemory = par3;
		// Mutex bits 3 match the walking tasks such as EAIApproachSpot, so this task excludes them
		// while running.
		this.MutexBits = 3;
	}

	public override void SetData(string _className)
	{
		// An unknown class name gives a null type, which disables the target type filter in
		// CanExecute.
		this.detectTypeClass = System.Type.GetType(_className);
	}

	public override bool CanExecute()
	{
		this.theTarget = this.theEntity.GetAttackTarget();
		bool result;
		if (this.theTarget == null)
		{
			result = false;
		}
		else if (this.detectTypeClass != null && !this.detectTypeClass.IsAssignableFrom(this.theTarget.GetType()))
		{
			result = false;
		}
		else if (!this.theEntity.getNavigator().noPathAndNotPlanningOne() && --this.updatePathDelay >= 0)
		{
			result = false;
		}
		else
		{
			// Re-arms the wait to 10 to 29 ticks between path requests.
			this.updatePathDelay = this.theEntity.GetRandom().Next(20) + 10;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns whether an in-progress EntityAIBase should continue executing
	/// </summary>
	public override bool Continue()
	{
		this.theTarget = this.theEntity.GetAttackTarget();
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
			result = (!this.theEntity.getNavigator().noPathAndNotPlanningOne() || this.attackedTargetThisRound);
		}
		else
		{
			result = this.theEntity.CanMove(Helpers.Fastfloor(this.theTarget.position.x), Helpers.Fastfloor(this.theTarget.position.y), Helpers.Fastfloor(this.theTarget.position.z));
		}
		return result;
	}

	/// <summary>
	/// Execute a one shot task or start executing a continuous task
	/// </summary>
	public override void Start()
	{
		// Aims one unit above the target's position.
		Legacy.PathFinderThread.Instance.FindPath(this.theEntity, this.theTarget.GetPosition() + Vector3.up, this.theEntity.GetApproachSpeed(), this);
		this.updatePathDelay = 0;
	}

	/// <summary>
	/// Resets the task
	/// </summary>
	public override void Reset()
	{
		this.theTarget = null;
		this.attackedTargetThisRound = false;
		this.theEntity.getNavigator().clearPathEntity();
	}

	/// <summary>
	/// Updates the task
	/// </summary>
	public override void Update()
	{
		if (this.theTarget == null)
		{
			return;
		}
		// Path refresh pauses while in attack range, and otherwise repeats every 10 to 24 ticks.
		if (!this.attackedTargetThisRound && --this.updatePathDelay <= 0)
		{
			this.updatePathDelay = 10 + this.theEntity.GetRandom().Next(15);
			Legacy.PathFinderThread.Instance.FindPath(this.theEntity, this.theTarget.GetPosition() + Vector3.up, this.theEntity.GetApproachSpeed(), this);
		}
		if (!this.theEntity.Climbing)
		{
			this.canSeeTarget = this.theEntity.CanSee(this.theTarget);
			bool flag = false;
			if (this.theEntity.getNavigator().getPath() == null || this.theEntity.getNavigator().getPath().isFinished())
			{
				flag = true;
			}
			float num = this.theEntity.GetDistanceSq(new Vector3(this.theTarget.position.x, this.theTarget.boundingBox.min.y, this.theTarget.position.z));
			float num2 = this.theEntity.inventory.holdingItem.AttackAction.Range * this.theEntity.inventory.holdingItem.AttackAction.Range;
			// Inner radius is 70% of attack range; for range 2, num2 = 4 and num3 = 1.96, so the
			// path is cleared within 1.4 units.
			float num3 = num2 * 0.7f * 0.7f;
			if (num > num2)
			{
				// Out of range with no path left and a breakable block ahead, the target counts as
				// unseen so the look point is cleared.
				this.canSeeTarget = (this.canSeeTarget && (!flag || !EAIBreakBlock.CheckForFoundBreakBlock(this.theEntity)));
				this.theEntity.SetLookPosition(this.canSeeTarget ? this.theTarget.getHeadPosition() : Vector3.zero);
				this.attackedTargetThisRound = false;
			}
			else
			{
				this.theEntity.SetLookPosition(this.canSeeTarget ? this.theTarget.getHeadPosition() : Vector3.zero);
				this.theEntity.FaceEntity(this.theTarget, 30f, 30f);
				if (this.theEntity.inventory.holdingItem.AttackAction != null)
				{
					Entity targetIfAttackedNow = this.theEntity.GetTargetIfAttackedNow();
					// Attacks only if the current swing would actually hit this target and nothing
					// else.
					if (targetIfAttackedNow != this.theTarget)
					{
						return;
					}
					this.attackedTargetThisRound = true;
					if (num <= num3)
					{
						this.theEntity.getNavigator().clearPathEntity();
					}
					this.attackTimeout = Helpers.FastMax(this.attackTimeout - 1, 0);
					if (this.attackTimeout <= 0)
					{
						// Attack(false) then Attack(true) forms one swing; the timeout is set only
						// when the swing starts.
						if (this.theEntity.Attack(false))
						{
							this.attackTimeout = this.theEntity.GetAttackTimeoutTicks();
							this.theEntity.Attack(true);
						}
					}
				}
			}
		}
	}

	public override string ToString()
	{
		return base.ToString() + ": " + ((this.theTarget != null) ? this.theTarget.EntityName : "null") + " see: " + (this.canSeeTarget ? "Y" : "N");
	}
}
