/// <summary>
/// Tameable animal whose IsTamed always returns false and GetOwner returns null.
/// </summary>
public abstract class TameableAnimal : EntityAnimal{
	protected TameableAnimal () : base()
	{
	}
	
	public bool IsTamed()
	{
		return false;
	}
	
	public LivingEntity GetOwner()
	{
		return null;
	}
}
