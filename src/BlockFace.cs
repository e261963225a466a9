/// <summary>
/// The six faces of a block, in the order of the Block.BlockFaceDrawn_* bits.
/// </summary>
public enum BlockFace
{
	Top,
	Bottom,
	North,
	South,
	West,
	East,
	None
}
