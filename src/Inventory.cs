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

	/// <summary>
	/// The armour the owner wears.
	/// </summary>
	public ItemStack itemArmor = new ItemStack(ItemValue.None, 0);

	public Inventory(int _size) : this(null, _size)
	{
	}

	public Inventory(LivingEntity _holder, int _size)
	{
		holder = _holder;
		slots = new ItemStack[_size];
		holdingItemData = new ItemInventoryData(_holder);
	}

	public int SlotCount
	{
		get { return slots.Length; }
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

	/// <summary>
	/// The stack in the slot; an empty one for an empty slot.
	/// </summary>
	public ItemStack GetItem(int _idx)
	{
		return slots[_idx] ?? new ItemStack(ItemValue.None, 0);
	}

	/// <summary>
	/// Takes _count from the held stack; a stack used up leaves its slot empty.
	/// </summary>
	public void DecHoldingItem(int _count)
	{
		DecSlot(holdingItemIdx, _count);
	}

	private int DecSlot(int _idx, int _count)
	{
		int taken = System.Math.Min(_count, slots[_idx] == null ? 0 : slots[_idx].count);
		if (taken > 0 && (slots[_idx].count -= taken) <= 0)
		{
			slots[_idx] = null;
		}
		return taken;
	}

	public int GetItemCount(ItemValue _itemValue)
	{
		int count = 0;
		foreach (ItemStack stack in slots)
		{
			count += stack != null && stack.itemValue.Equals(_itemValue) ? stack.count : 0;
		}
		return count;
	}

	/// <summary>
	/// Takes _count of the item from the slots that hold it, first slot first.
	/// </summary>
	public void DecItem(ItemValue _itemValue, int _count)
	{
		for (int i = 0; i < slots.Length && _count > 0; i++)
		{
			if (slots[i] != null && slots[i].itemValue.Equals(_itemValue))
			{
				_count -= DecSlot(i, _count);
			}
		}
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
