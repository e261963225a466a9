/// <summary>
/// Slots of item stacks: AddItem fills a slot with the same item first, then an empty one. One
/// slot is held; an empty slot holds the bare hand, item 0.
/// </summary>
public class Inventory
{
	private ItemStack[] slots;

	public int holdingItemIdx;

	public ItemInventoryData holdingItemData;

	private LivingEntity holder;

	/// <summary>
	/// What the owner carries on its back, such as a jetpack; its meta is the fuel left.
	/// </summary>
	public ItemStack itemOnBack = new ItemStack(ItemValue.None, 0);

	public Inventory(int _size) : this(null, _size)
	{
	}

	public Inventory(LivingEntity _holder, int _size)
	{
		holder = _holder;
		slots = new ItemStack[_size];
		holdingItemData = new ItemInventoryData(_holder);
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

	public void SetItem(int _idx, ItemValue _itemValue, int _count)
	{
		slots[_idx] = new ItemStack(_itemValue, _count);
	}

	public void SetHoldingItemIdx(int _idx)
	{
		holdingItemIdx = _idx;
		holdingItemData = new ItemInventoryData(holder);
	}

	public ItemBase holdingItem
	{
		get
		{
			ItemStack stack = slots[holdingItemIdx];
			return ItemBase.itemsList[stack == null ? 0 : stack.itemValue.type];
		}
	}

	/// <summary>
	/// The gun in the hand: the held item's ranged attack, or null.
	/// </summary>
	public ItemActionRanged GetHoldingGun()
	{
		return holdingItem.AttackAction as ItemActionRanged;
	}

	public bool isHoldingGun()
	{
		return GetHoldingGun() != null;
	}
}
