/// <summary>
/// The loot an entity carries: its items.
/// </summary>
public class TileEntityLootContainer
{
	public ItemStack[] items = new ItemStack[0];
}
