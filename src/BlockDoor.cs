/// <summary>
/// A door or window: shut, it blocks the way; meta bit 1 marks it open.
/// </summary>
public class BlockDoor : Block
{
	public BlockDoor()
	{
		this.Tags = BlockTags.Door;
	}

	/// <summary>
	/// An open door is used, so nothing needs to break it.
	/// </summary>
	public bool IsUseable(World _world, int _x, int _y, int _z)
	{
		return (_world.GetBlock(_x, _y, _z).Meta & 1) != 0;
	}

	public override bool IsMovementBlocked(Vector3i _blockPos, BlockValue _blockValue, EntityBase _entity)
	{
		return (_blockValue.Meta & 1) == 0 && base.IsMovementBlocked(_blockPos, _blockValue, _entity);
	}
}
