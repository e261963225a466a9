/// <summary>
/// A crop that has grown.
/// </summary>
public class BlockCropsGrown : BlockGrowing
{
}
