using System.Collections.Generic;

/// <summary>
/// The item table: one item for each block (same index as the block) and the items of
/// items.xml after them, found by name.
/// </summary>
public class ItemBase
{
	public static ItemBase[] itemsList;

	private static Dictionary<string, int> nameToType = new Dictionary<string, int>();

	public string Name;

	public int Type;

	public float LifetimeOnDrop = Constants.cItemDroppedLifetime;

	public DynamicProperties Properties = new DynamicProperties();

	public ItemAction AttackAction;

	public ItemAction UseAction;

	public static void InitStatic()
	{
		itemsList = new ItemBase[Block.BlockCount];
		nameToType.Clear();
	}

	public static void Add(ItemBase _item)
	{
		if (_item.Type >= itemsList.Length)
		{
			System.Array.Resize(ref itemsList, _item.Type + 1);
		}
		itemsList[_item.Type] = _item;
		nameToType[_item.Name] = _item.Type;
	}

	/// <summary>
	/// ItemValue.None when no item has the name.
	/// </summary>
	public static ItemValue GetItem(string _name)
	{
		int type;
		if (!nameToType.TryGetValue(_name, out type))
		{
			return ItemValue.None;
		}
		return new ItemValue { type = type };
	}

	/// <summary>
	/// Reads each item's LifetimeOnDrop property, once all items exist.
	/// </summary>
	public static void LateInitAll()
	{
		foreach (ItemBase item in itemsList)
		{
			if (item != null && item.Properties.Values.ContainsKey("LifetimeOnDrop"))
			{
				item.LifetimeOnDrop = item.Properties.GetFloat("LifetimeOnDrop");
			}
		}
	}

	public static void Cleanup()
	{
		itemsList = null;
		nameToType.Clear();
	}

	public float GetLifetimeOnDrop()
	{
		return LifetimeOnDrop;
	}

	/// <summary>
	/// Held in the hand: anything but the bare hand, item 0.
	/// </summary>
	public virtual bool CanHold()
	{
		return Type != 0;
	}

	public virtual EnumCameraShake GetCameraShakeType(ItemInventoryData _data)
	{
		return EnumCameraShake.None;
	}

	/// <summary>
	/// The scope to look through when aiming and the field of view it zooms to; none here.
	/// </summary>
	public virtual UnityEngine.Transform GetScope(ItemInventoryData _data, out float _fieldOfView)
	{
		_fieldOfView = 0f;
		return null;
	}
}
