using System.Collections.Generic;
using System.Xml;

/// <summary>
/// A group of blocks of the creative menu: its name and the names of its blocks, dirty once they
/// changed. It is saved as a group element of groups.xml under Data/Groups.
/// </summary>
public class GroupBlock
{
	public string name;

	public List<string> blocks = new List<string>();

	public bool bDirty;

	public void SaveToFile()
	{
		XmlDocument doc = new XmlDocument();
		XmlElement group = (XmlElement)doc.AppendChild(doc.CreateElement("group"));
		group.SetAttribute("name", name);
		foreach (string block in blocks)
		{
			((XmlElement)group.AppendChild(doc.CreateElement("member"))).SetAttribute("name", block);
		}
		doc.Save(GamePaths.GetPath("Data/Groups") + "/" + name + ".xml");
		bDirty = false;
	}
}
