/// <summary>
/// Contract for anything that takes a batch of block changes in one call, with a notify flag.
/// </summary>
public interface IBlockChangeTarget
{
	void SetBlocks(System.Collections.Generic.List<BlockPosType> _changes, bool _bNotify);
}
