/// <summary>
/// Dead grass.
/// </summary>
public class BlockDeadgrass : BlockGrowing
{
}
