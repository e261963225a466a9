using UnityEngine;

/// <summary>
/// AI task for swimming
/// </summary>
public class EAISwim : EntityAITask
{
	/// <summary>
	/// Constructor for the EntityAISwim
	/// </summary>
	public EAISwim()
	{
		this.MutexBits = 4;
	}

	/// <summary>
	/// Sets the entity and configures its navigator for water
	/// </summary>
	public override void SetEntity(LivingEntity _theEntity)
	{
		base.SetEntity(_theEntity);
		// Navigator is set to allow planning through water so paths are not cut off at its edge.
		entity.getNavigator().SetCanSwim(true);
	}

	/// <summary>
	/// Returns whether the EntityAIBase should begin execution.
	/// </summary>
	public override bool ShouldExecute()
	{
		return entity.IsInWater() || entity.IsInLava();
	}

	/// <summary>
	/// Updates the task
	/// </summary>
	/// <remarks>This causes the zombie to flail around.</remarks>
	public override void UpdateTask()
	{
		// Jumps on about 80% of ticks to stay near the surface in water or lava.
		if (entity.GetRandom().NextDouble() < 0.8f)
		{
			entity.GetJumpHelper().SetJumping();
		}
	}
}
