using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads biomes.xml: a biome element with a name for each biome, numbered in their order.
/// </summary>
public class BiomesFromXml
{
	public static List<BiomeDefinition> biomes = new List<BiomeDefinition>();

	public static void Load(XmlFile _xmlFile)
	{
		biomes.Clear();
		foreach (XmlElement element in _xmlFile.xmlDoc.DocumentElement.SelectNodes("biome"))
		{
			biomes.Add(new BiomeDefinition((byte)biomes.Count, element.GetAttribute("name"), 0, 0));
		}
	}
}
