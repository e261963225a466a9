/// <summary>
/// The backpack a dead player leaves with his things.
/// </summary>
public class BlockBackpack : BlockLoot
{
}
