/// <summary>
/// A set of a block's faces, one bit each in the order of BlockFace.
/// </summary>
[System.Flags]
public enum BlockFaceFlag
{
	None = 0,
	Top = 1,
	Bottom = 2,
	North = 4,
	South = 8,
	West = 16,
	East = 32
}
