/// <summary>
/// Declares a stone block type that adds no behaviour to Block.
/// </summary>
public class BlockStone : Block
{
	public BlockStone()
	{
	}
}
