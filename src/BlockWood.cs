/// <summary>
/// Declares a wood block type that adds no behaviour to Block.
/// </summary>
public class BlockWood : Block
{
	public BlockWood()
	{
	}
}
