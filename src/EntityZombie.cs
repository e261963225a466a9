using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the zombies: it finds the bones of its model and puts hit colliders on them. It fights
/// with its hands; its AI swims, breaks doors and blocks in its way, chases and hits the nearest
/// player it sees, and goes to the noises it hears.
/// </summary>
public abstract class EntityZombie : EntityHumanoid
{
	protected Dictionary<string, Transform> bodyParts = new Dictionary<string, Transform>();

	protected float speedApproach = 0.2f;

	protected float speedWander = 0.04f;

	/// <summary>
	/// Scales its eye height, lower while it bashes a door below its eyes.
	/// </summary>
	public float eyeHeightHackMod = 1f;

	protected override void Awake()
	{
		base.Awake();
		assignBodyParts(GetModelName());
		createBodyColliders();
		createHandColliders();
		inventory.SetItem(0, ItemBase.GetItem("zombieHand"), 1);
		tasks.AddTask(0, new EAISwim());
		tasks.AddTask(1, new EAIBreakDoor());
		tasks.AddTask(2, new EAIApproachAndAttackTarget());
		tasks.AddTask(3, new EAIApproachNoisySpot());
		tasks.AddTask(4, new EAIBreakBlock());
		tasks.AddTask(5, new EAISetNearestEntityAsTarget(typeof(EntityPlayer), 32f, 0, true));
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

	public override float GetApproachSpeed()
	{
		return speedApproach;
	}

	public override float GetWanderSpeed()
	{
		return speedWander;
	}

	public override float getEyeHeight()
	{
		return base.getEyeHeight() * eyeHeightHackMod;
	}
}
