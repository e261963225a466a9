/// <summary>
/// The shape of a block drawn by a model, such as a tree: it has no faces of its own.
/// </summary>
public class BlockShapeModelEntity : BlockPath
{
	public override bool isRenderFace(BlockValue _blockValue, BlockFace _face, BlockValue _adjBlockValue)
	{
		return false;
	}
}
