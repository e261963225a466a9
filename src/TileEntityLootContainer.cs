/// <summary>
/// The loot a block or an entity holds: its items.
/// </summary>
public class TileEntityLootContainer : TileEntity
{
	public ItemStack[] items = new ItemStack[0];

	public TileEntityLootContainer(Chunk _chunk) : base(_chunk)
	{
	}

	public override TileEntityType GetTileEntityType()
	{
		return TileEntityType.Loot;
	}
}
