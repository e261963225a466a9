using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads the biome elements of spawning.xml: which entity groups spawn in each biome.
/// </summary>
public class BiomeSpawningFromXml
{
	public static Dictionary<string, List<string>> biomeGroups = new Dictionary<string, List<string>>();

	public static void Load(XmlFile _xmlFile)
	{
		biomeGroups.Clear();
		foreach (XmlElement element in _xmlFile.xmlDoc.DocumentElement.SelectNodes("biome"))
		{
			List<string> groups = new List<string>();
			foreach (XmlElement spawn in element.SelectNodes("spawn"))
			{
				groups.Add(spawn.GetAttribute("entitygroup"));
			}
			biomeGroups[element.GetAttribute("name")] = groups;
		}
	}
}
