/// <summary>
/// Reads blocks by world position.
/// </summary>
public interface IBlockAccess
{
	BlockValue GetBlock(int _x, int _y, int _z);
}
