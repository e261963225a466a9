/// <summary>
/// Adds no behaviour to Block.
/// </summary>
public class BlockGlass : Block {
}
