using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads entitygroups.xml: an entitygroup element with a name and entity elements with names.
/// </summary>
public class EntityGroupsFromXml
{
	public static void LoadEntityGroups(XmlDocument _xmlDoc)
	{
		EntityGroups.list.Clear();
		foreach (XmlElement element in _xmlDoc.DocumentElement.SelectNodes("entitygroup"))
		{
			List<string> entities = new List<string>();
			foreach (XmlElement entity in element.SelectNodes("entity"))
			{
				entities.Add(entity.GetAttribute("name"));
			}
			EntityGroups.list[element.GetAttribute("name")] = entities;
		}
	}
}
