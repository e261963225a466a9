using System.Xml;

/// <summary>
/// Reads buffs.xml: a buff element with an id, a name and, when it smells, a smell.
/// </summary>
public class BuffsFromXml
{
	public static void CreateBuffs(XmlFile _xmlFile)
	{
		MultiBuffClass.CleanupClasses();
		foreach (XmlElement element in _xmlFile.xmlDoc.DocumentElement.SelectNodes("buff"))
		{
			MultiBuffClass buff = new MultiBuffClass { Name = element.GetAttribute("name") };
			if (element.HasAttribute("smell"))
			{
				buff.SmellName = element.GetAttribute("smell");
			}
			MultiBuffClass.s_classes[element.GetAttribute("id")] = buff;
		}
	}
}
