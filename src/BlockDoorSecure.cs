/// <summary>
/// A door with a lock.
/// </summary>
public class BlockDoorSecure : BlockDoor
{
}
