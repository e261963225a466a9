/// <summary>
/// A block that falls: it drops under gravity and sets its block where it lands.
/// </summary>
public class EntityFallingBlock : EntityBase
{
	public BlockValue blockValue;

	public override void OnUpdateEntity()
	{
		base.OnUpdateEntity();
		MotionY = (MotionY - 0.04f) * 0.98f;
		moveEntity(0f, MotionY, 0f);
		if (OnGround)
		{
			GameWorld.SetBlockRPC(GetBlockPosition(), blockValue);
			MarkToUnload();
		}
	}

	public override bool IsSavedToChunk()
	{
		return false;
	}
}
