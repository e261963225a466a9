/// <summary>
/// An entity that lives: it is placed by blocks and moves on its own.
/// </summary>
public class LivingEntity : EntityBase
{
}
