using UnityEngine;

/// <summary>
/// An item lying in the world: it falls, and the first player that comes near takes it
/// into the toolbelt, or into the bag when the toolbelt is full. It goes when its lifetime is over.
/// </summary>
public class EntityItem : EntityBase
{
	public ItemStack itemStack;

	public float lifetime;

	public override void OnUpdateEntity()
	{
		base.OnUpdateEntity();
		MotionY = (MotionY - 0.04f) * 0.98f;
		moveEntity(MotionX, MotionY, MotionZ);
		MotionX *= OnGround ? 0.5f : 0.98f;
		MotionZ *= OnGround ? 0.5f : 0.98f;
		lifetime -= Time.deltaTime;
		if (lifetime <= 0f)
		{
			MarkToUnload();
			return;
		}
		foreach (EntityPlayer player in GameWorld.Players.Values)
		{
			if (player.IsAlive() && player.DistanceSqrTo(this) < 2f && (player.inventory.AddItem(itemStack) || player.bag.AddItem(itemStack)))
			{
				gameManager.PlaySoundAtEntity(player.EntityId, EnumAudioClip.ItemCollected, false);
				MarkToUnload();
				return;
			}
		}
	}

	/// <summary>
	/// A dropped item is not kept with the chunk.
	/// </summary>
	public override bool IsSavedToChunk()
	{
		return false;
	}
}
