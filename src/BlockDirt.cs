/// <summary>
/// Block type that adds nothing to the Block base class.
/// </summary>
public class BlockDirt : Block
{
}
