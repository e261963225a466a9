/*
 * Moves the entity toward the position returned by GetNoisySpot by asking the shared
 * PathFinderThread for a path, and faces that spot directly once no path is left to follow.
 * Vector3.zero means no spot: ShouldExecute fails on it, and ResetTask sets it back.
 */
using System;
using UnityEngine;

public class EAIApproachNoisySpot : EntityAITask
{
	private Vector3 targetPosition = Vector3.zero;
	
	public EAIApproachNoisySpot()
	{
		SetPriority(3);
	}

	public override bool ShouldExecute()
	{
		targetPosition = entity.GetNoisySpot();
		return targetPosition != Vector3.zero;
	}

	public override bool CanUse()
	{
		// The task keeps running only while the reported spot still equals the one captured in
		// ShouldExecute.
		return entity.GetNoisySpot().Equals(targetPosition);
	}

	public override void StartExecuting()
	{
		updatePath();
	}

	public override void UpdateTask()
	{
		entity.SetLookPosition(targetPosition);
		if(entity.getNavigator().GetCurrentPath() == null || entity.getNavigator().GetCurrentPath().IsFinished())
			entity.LookAtPoint(targetPosition.x, targetPosition.y, targetPosition.z, 30, 0);
		if(--updateTimer <= 0)
 			updatePath();
	}
	
	int updateTimer = 0;
	private void updatePath()
	{
		// Next(15) gives 0 to 14, so a new path is requested every 10 to 24 updates.
		updateTimer = 10 + entity.GetRandom().Next(15);
		PathFinderThread.Instance.FindPath(entity, targetPosition, entity.GetApproachSpeed(), this);
	}
	
	public override void ResetTask()
	{
		targetPosition = Vector3.zero;
		entity.getNavigator().ClearPath();
		entity.SetLookPosition(Vector3.zero);
	}
	
	public override String ToString()
	{
		return base.ToString()+": "+targetPosition;
	}
}
