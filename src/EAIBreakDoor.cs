using UnityEngine;

public class EAIBreakDoor : EAIDoorInteract
{
	private int delay;

	public EAIBreakDoor()
	{
	}

	public override void SetEntity(EntityAlive _theEntity)
	{
		base.SetEntity(_theEntity);
		// Switches the navigator to plan through doors, which EAIDoorInteract.CanExecute requires.
		this.theEntity.getNavigator().setBreakDoors(true);
	}

	public override bool CanExecute()
	{
		// Runs only on doors that cannot simply be used, or on windows and other non-BlockDoor
		// blocks.
		return base.CanExecute() && (this.targetDoor == null || !this.targetDoor.IsUseable(this.theEntity.world, this.doorPos.x, this.doorPos.y, this.doorPos.z));
	}

	public override void Start()
	{
		base.Start();
		// The attempt gives up after 240 updates even if the door still stands.
		this.delay = 240;
	}

	public override bool Continue()
	{
		float num = this.theEntity.GetDistanceSq(this.doorPos.ToVector3());
		this.targetBlock = base.getDoorAt(this.doorPos);
		if (this.targetBlock == null)
		{
			return false;
		}
		this.targetDoor = (this.targetBlock as BlockDoor);
		// Stops once the door is gone or usable, the delay runs out, or the entity is 2 or more
		// units from it.
		return this.delay >= 0 && (this.targetDoor == null || !this.targetDoor.IsUseable(this.theEntity.world, this.doorPos.x, this.doorPos.y, this.doorPos.z)) && (double)num < 4.0;
	}

	public override void Update()
	{
		base.Update();
		// About one update in 20 lands a hit.
		if (this.theEntity.GetRandom().Next(20) == 0)
		{
			float num = (float)this.doorPos.y;
			EntityZombie entityZombie = this.theEntity as EntityZombie;
			Vector3 position = this.theEntity.GetPosition();
			if (num <= position.y && entityZombie != null)
			{
				// Lowers the zombie's eye height when the door block is at or below its position;
				// Reset restores 1.
				entityZombie.eyeHeightHackMod = 0.5f;
			}
			this.theEntity.SetLookPosition(Vector3.zero);
			this.theEntity.inventory.holdingItem.AttackAction.ExecuteAction(this.theEntity.inventory.holdingItemData.attackActionData, false);
			this.theEntity.IsBreakingBlocks = true;
		}
		this.delay--;
	}

	public override void Reset()
	{
		base.Reset();
		EntityZombie entityZombie = this.theEntity as EntityZombie;
		if (entityZombie != null)
		{
			entityZombie.eyeHeightHackMod = 1f;
		}
		this.theEntity.IsBreakingBlocks = false;
	}
}
