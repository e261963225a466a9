using System.Xml;

/// <summary>
/// Makes the items: one for every named block, then those of items.xml (an item element with
/// name and property elements, and action elements: type Attack or Use, and the class
/// ItemAction&lt;class&gt; that reads the element), numbered after the blocks.
/// </summary>
public class ItemsFromXml
{
	public static void CreateItemsFromBlocks()
	{
		foreach (Block block in Block.Blocks)
		{
			if (block.GetName() != null && !(block is BlockUnknown))
			{
				ItemBase.Add(new ItemBase { Name = block.GetName(), Type = block.BlockId });
			}
		}
	}

	public static void CreateItems(XmlFile _xmlFile)
	{
		int type = Block.BlockCount;
		foreach (XmlElement element in _xmlFile.xmlDoc.DocumentElement.SelectNodes("item"))
		{
			ItemBase item = new ItemBase { Name = element.GetAttribute("name"), Type = type++ };
			item.Properties.Read(element);
			foreach (XmlElement actionElement in element.SelectNodes("action"))
			{
				ItemAction action = (ItemAction)System.Activator.CreateInstance(System.Type.GetType("ItemAction" + actionElement.GetAttribute("class")));
				action.ReadFromXml(actionElement);
				if (actionElement.GetAttribute("type") == "Attack")
				{
					item.AttackAction = action;
				}
				else
				{
					item.UseAction = action;
				}
			}
			ItemBase.Add(item);
		}
	}
}
