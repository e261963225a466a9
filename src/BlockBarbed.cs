/// <summary>
/// Barbed wire: it hurts what walks into it.
/// </summary>
public class BlockBarbed : BlockDamage
{
}
