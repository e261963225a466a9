/*
 * Declares two humanoid entity types that add nothing to EntityHumanoid.
 */
using UnityEngine;

public class EntitySkeleton : EntityHumanoid
{
	public EntitySkeleton() : base()
	{
	}
}

public class EntitySoldier : EntityHumanoid
{
	public EntitySoldier() : base()
	{
	}
}
