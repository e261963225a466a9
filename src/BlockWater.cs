/// <summary>
/// Declares a water block type that adds no behaviour to Block.
/// </summary>
public class BlockWater : Block
{
	public BlockWater()
	{
	}
}
