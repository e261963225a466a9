/// <summary>
/// The state of the held item's attack and use actions.
/// </summary>
public class ItemInventoryData
{
	public ItemActionData attackActionData = new ItemActionData();

	public ItemActionData useActionData = new ItemActionData();
}
