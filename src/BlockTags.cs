/// <summary>
/// What kind of block it is, for the code that looks for doors, windows or plants.
/// </summary>
public enum BlockTags
{
	None,
	Door,
	Window,
	GrowablePlant
}
