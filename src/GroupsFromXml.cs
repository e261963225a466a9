using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads groups.xml: a group element with a name and member elements with names.
/// </summary>
public class GroupsFromXml
{
	public static void CreateGroups(XmlFile _xmlFile)
	{
		Groups.list.Clear();
		foreach (XmlElement element in _xmlFile.xmlDoc.DocumentElement.SelectNodes("group"))
		{
			List<string> members = new List<string>();
			foreach (XmlElement member in element.SelectNodes("member"))
			{
				members.Add(member.GetAttribute("name"));
			}
			Groups.list[element.GetAttribute("name")] = members;
		}
	}
}
