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

	public bool IsEmpty()
	{
		return count <= 0 || itemValue.type == 0;
	}

	public void Clear()
	{
		itemValue = ItemValue.None;
		count = 0;
	}
}
