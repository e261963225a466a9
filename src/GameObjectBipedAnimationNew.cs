/// <summary>
/// The biped animation of the newer zombie rigs.
/// </summary>
public class GameObjectBipedAnimationNew : GameObjectBipedAnimation
{
}
