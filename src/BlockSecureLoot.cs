/// <summary>
/// A loot block with a lock.
/// </summary>
public class BlockSecureLoot : BlockLoot
{
}
