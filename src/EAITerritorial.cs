using UnityEngine;

/// <summary>
/// EntityAIBase to bring the entity back toward its center point when it strays too far.
/// </summary>
public class EAITerritorial : EAIBase
{
	/// <summary>
	/// the target location
	/// </summary>
	private Vector3 TargetLocation;

	public EAITerritorial()
	{
		this.MutexBits = 1;
	}

	/// <summary>
	/// Sets additional data as a string
	/// </summary>
	public override void SetData(string _iRange)
	{
	}

	/// <summary>
	/// Returns whether the EntityAIBase should begin execution.
	/// try to get the target location that diverge from the center, if return isn't equal to zero, 
	/// the entity moves towards it, else will not do anything at present.
	/// </summary>
	public override bool CanExecute()
	{
		if (theEntity.IsBusy())
		{
			return false;
		}
		PersonalTE personalTE = theEntity.GetPersonalTE();
		// A zero vector means no position was found; no valid target may be at the world origin.
		Vector3 vector = RandomPositionGenerator.GetTerritorialPosition(theEntity, theEntity.GetCenterPosition(), 7, personalTE.position.ToVector3());
		if (vector.Equals(Vector3.zero))
		{
			return false;
		}
		this.TargetLocation = vector;
		return true;
	}

	/// <summary>
	/// Returns whether an in-progress EntityAIBase should continue executing
	/// </summary>
	public override bool Continue()
	{
		// Runs while a path exists or one is still being planned.
		return !theEntity.getNavigator().noPathAndNotPlanningOne();
	}

	/// <summary>
	/// Execute a one shot task or start executing a continuous task
	/// </summary>
	public override void Start()
	{
		Legacy.PathFinderThread.Instance.FindPath(theEntity, this.TargetLocation, theEntity.GetWanderSpeed(), this);
	}
}
