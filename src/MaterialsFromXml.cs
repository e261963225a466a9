/*
 * Rebuilds the global material table from materials.xml. It empties the table, reads each material
 * element's properties into a new BlockMaterial, and stores it under its id; a later element
 * replaces an earlier one with the same id. Afterwards it caches the air, water and lava materials
 * from the table.
 */
using System.Xml;

/// <summary>
/// Reads materials.xml: a material element for each material, its id and property elements with
/// name and value.
/// </summary>
public class MaterialsFromXml
{
	public static void CreateMaterials(XmlFile _xmlFile)
	{
		BlockMaterial.materials.Clear();
		foreach (XmlElement element in _xmlFile.xmlDoc.DocumentElement.SelectNodes("material"))
		{
			BlockMaterial material = new BlockMaterial();
			material.id = element.GetAttribute("id");
			DynamicProperties properties = new DynamicProperties();
			properties.Read(element);
			material.LightOpacity = properties.GetInt("LightOpacity");
			material.Hardness = properties.GetFloat("Hardness");
			material.Resistance = properties.GetFloat("Resistance");
			material.IsLiquid = properties.GetBool("IsLiquid");
			material.IsGroundCover = properties.GetBool("IsGroundCover");
			material.StabilityGlue = properties.GetInt("StabilityGlue");
			material.FertileLevel = properties.GetInt("FertileLevel");
			material.IsPlant = properties.GetBool("IsPlant");
			properties.Values.TryGetValue("ParticleCategory", out material.ParticleCategory);
			properties.Values.TryGetValue("ParticleDestroyCategory", out material.ParticleDestroyCategory);
			properties.Values.TryGetValue("SurfaceCategory", out material.SurfaceCategory);
			BlockMaterial.materials[material.id] = material;
		}
		// TryGetValue sets a missing material to its default, so a cached material from an earlier
		// load never outlives a reload.
		BlockMaterial.materials.TryGetValue("air", out BlockMaterial.air);
		BlockMaterial.materials.TryGetValue("water", out BlockMaterial.water);
		BlockMaterial.materials.TryGetValue("lava", out BlockMaterial.lava);
	}
}
