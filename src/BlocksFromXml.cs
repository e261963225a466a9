using System;
using System.Xml;

/// <summary>
/// Reads blocks.xml: a block element with id and name for each block, and property elements:
/// Class (the block class is "Block" + Class, made by BlockClassFactory), Shape (the shape class
/// is "BlockShape" + Shape), Material, Texture, LightValue, Collide (false for blocks one walks
/// through) and what the blocks read themselves, such as CanPickup and SiblingBlock.
/// </summary>
public class BlocksFromXml
{
	public static void CreateBlocks(XmlFile _xmlFile)
	{
		foreach (XmlElement element in _xmlFile.xmlDoc.DocumentElement.SelectNodes("block"))
		{
			DynamicProperties properties = new DynamicProperties();
			properties.Read(element);
			string className = "Block" + (properties.Values.ContainsKey("Class") ? properties.Values["Class"] : string.Empty);
			Block block = (Block)new BlockClassFactory().Instantiate(className);
			block.BlockId = int.Parse(element.GetAttribute("id"));
			block.Properties = properties;
			block.SetName(element.GetAttribute("name"));
			if (properties.Values.ContainsKey("Shape"))
			{
				block.Shape = (BlockPath)Activator.CreateInstance(Type.GetType("BlockShape" + properties.Values["Shape"]));
				block.Shape.Init(block);
			}
			if (properties.Values.ContainsKey("Material"))
			{
				block.Material = BlockMaterial.materials[properties.Values["Material"]];
			}
			block.HasCollision = !properties.Values.ContainsKey("Collide") || properties.GetBool("Collide");
			block.SetTextureId(0, properties.GetInt("Texture"));
			block.SetLightValue(properties.GetFloat("LightValue"));
			block.Register();
		}
	}
}
