/// <summary>
/// Declares a snow block type that adds no behaviour to Block.
/// </summary>
public class BlockSnow : Block
{
	public BlockSnow()
	{
	}
}
