/// <summary>
/// A campfire and its fire.
/// </summary>
public class BlockCampfire : BlockParticle
{
}
