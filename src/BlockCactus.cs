/// <summary>
/// A cactus: it hurts what walks into it.
/// </summary>
public class BlockCactus : BlockDamage
{
}
