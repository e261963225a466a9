/// <summary>
/// A forge's state, which one player at a time uses.
/// </summary>
public class TileEntityForge : TileEntity
{
	public TileEntityForge(Chunk _chunk) : base(_chunk)
	{
	}

	public override TileEntityType GetTileEntityType()
	{
		return TileEntityType.Forge;
	}
}
