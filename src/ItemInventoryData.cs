/// <summary>
/// The state of the held item's attack and use actions.
/// </summary>
public class ItemInventoryData
{
	public ItemActionData attackActionData;

	public ItemActionData useActionData;

	public ItemInventoryData(LivingEntity _holder)
	{
		attackActionData = new ItemActionData(_holder);
		useActionData = new ItemActionData(_holder);
	}
}
