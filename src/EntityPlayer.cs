/// <summary>
/// A player: what it picks up goes to its toolbelt inventory or, when that is full, its bag.
/// </summary>
public class EntityPlayer : LivingEntity
{
	public Inventory inventory = new Inventory(8);

	public Inventory bag = new Inventory(32);
}
