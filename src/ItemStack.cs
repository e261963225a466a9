/// <summary>
/// A number of one item.
/// </summary>
public class ItemStack
{
	public ItemValue itemValue;

	public int count;

	public ItemStack(ItemValue _itemValue, int _count)
	{
		itemValue = _itemValue;
		count = _count;
	}
}
