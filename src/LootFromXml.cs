using System.Xml;

/// <summary>
/// Reads loot.xml: a lootcontainer element with an id and item elements with names.
/// </summary>
public class LootFromXml
{
	public static void LoadLootContainers(XmlFile _xmlFile)
	{
		foreach (XmlElement element in _xmlFile.xmlDoc.DocumentElement.SelectNodes("lootcontainer"))
		{
			LootContainer container = new LootContainer { id = int.Parse(element.GetAttribute("id")) };
			foreach (XmlElement item in element.SelectNodes("item"))
			{
				container.items.Add(item.GetAttribute("name"));
			}
			LootContainer.lootContainers[container.id] = container;
		}
	}
}
