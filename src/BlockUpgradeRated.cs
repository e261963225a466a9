/// <summary>
/// A block that can be upgraded to stronger kinds.
/// </summary>
public class BlockUpgradeRated : Block
{
}
