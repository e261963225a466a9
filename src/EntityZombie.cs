using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the zombies: it finds the bones of its model, puts hit colliders on them and walks at
/// its wander speed, or its approach speed once it has a target.
/// </summary>
public abstract class EntityZombie : LivingEntity
{
	protected Dictionary<string, Transform> bodyParts = new Dictionary<string, Transform>();

	protected float speedApproach = 0.2f;

	protected float speedWander = 0.04f;

	protected override void Awake()
	{
		base.Awake();
		assignBodyParts(GetModelName());
		createBodyColliders();
		createHandColliders();
	}

	protected virtual void assignBodyParts(string _modelName)
	{
	}

	protected virtual void createBodyColliders()
	{
	}

	protected virtual void createHandColliders()
	{
	}

	/// <summary>
	/// Head and body have colliders of their own, so the entity's box is only for the world.
	/// </summary>
	protected override bool isDetailedHeadBodyColliders()
	{
		return true;
	}

	protected override float GetSpeed()
	{
		return getEntityTarget() != null ? speedApproach : speedWander;
	}
}
