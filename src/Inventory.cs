/// <summary>
/// Slots of item stacks: AddItem fills a slot with the same item first, then an empty one.
/// </summary>
public class Inventory
{
	private ItemStack[] slots;

	public Inventory(int _size)
	{
		slots = new ItemStack[_size];
	}

	public bool AddItem(ItemStack _stack)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i] != null && slots[i].itemValue.Equals(_stack.itemValue))
			{
				slots[i].count += _stack.count;
				return true;
			}
		}
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i] == null)
			{
				slots[i] = new ItemStack(_stack.itemValue, _stack.count);
				return true;
			}
		}
		return false;
	}
}
