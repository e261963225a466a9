/// <summary>
/// A block that holds loot.
/// </summary>
public class BlockLoot : Block
{
}
