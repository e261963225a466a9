/*
 * Makes an entity hit a door on its path that it cannot use, for a limited time. SetEntity lets
 * the navigator plan through doors. ShouldExecute adds the not-usable check to the base test, and
 * StartExecuting sets a 240-update budget. UpdateTask swings the held item on random updates until
 * CanUse fails.
 */
using UnityEngine;

public class EAIBreakDoor : EntityAIDoorInteract
{
	private int delay;

	public EAIBreakDoor()
	{
	}

	public override void SetEntity(LivingEntity _theEntity)
	{
		base.SetEntity(_theEntity);
		// Switches the navigator to plan through doors, which EntityAIDoorInteract.ShouldExecute
		// requires.
		this.entity.getNavigator().SetCanBreakDoors(true);
	}

	public override bool ShouldExecute()
	{
		return base.ShouldExecute() && (this.targetDoor == null || !this.targetDoor.IsUseable(this.entity.GameWorld, this.doorPosX, this.doorPosY, this.doorPosZ));
	}

	public override void StartExecuting()
	{
		base.StartExecuting();
		// Each update decrements this and CanUse stops at a negative value, so the task runs at
		// most 241 updates after starting.
		this.delay = 240;
	}

	public override bool CanUse()
	{
		// Continues only while a door is still found there, it is still not usable, and the entity
		// is within squared distance 4 (two units) of it.
		float distanceSqr = this.entity.DistanceSqrTo(this.doorPosX, this.doorPosY, this.doorPosZ);
		this.targetDoor = base.getInteractableDoor(this.doorPosX, this.doorPosY, this.doorPosZ);
		if (this.targetDoor == null)
		{
			return false;
		}
		return this.delay >= 0 && (this.targetDoor == null || !this.targetDoor.IsUseable(this.entity.GameWorld, this.doorPosX, this.doorPosY, this.doorPosZ)) && distanceSqr < 4.0;
	}

	public override void UpdateTask()
	{
		base.UpdateTask();
		// Next(20) returns 0 to 19, so a swing happens on about one update in twenty.
		if (this.entity.GetRandom().Next(20) == 0)
		{
			EntityZombie entityZombie = this.entity as EntityZombie;
			if (this.doorPosY <= this.entity.GetPosition().y && entityZombie != null)
			{
				// Lowers the zombie's eye height when the door block is at or below its position;
				// ResetTask restores 1.
				entityZombie.eyeHeightHackMod = 0.5f;
			}
			this.entity.SetLookPosition(Vector3.zero);
			if (this.entity.inventory.holdingItem.AttackAction != null)
			{
				this.entity.inventory.holdingItem.AttackAction.ExecuteAction(this.entity.inventory.holdingItemData.attackActionData, false);
			}
			this.entity.IsBreakingBlocks = true;
		}
		this.delay--;
	}

	public override void ResetTask()
	{
		base.ResetTask();
		EntityZombie entityZombie = this.entity as EntityZombie;
		if (entityZombie != null)
		{
			entityZombie.eyeHeightHackMod = 1f;
		}
		this.entity.IsBreakingBlocks = false;
	}
}
