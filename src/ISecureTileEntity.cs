/// <summary>
/// A tile entity with an owner, a lock and a password.
/// </summary>
public interface ISecureTileEntity
{
}
