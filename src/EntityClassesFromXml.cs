using System.Xml;

/// <summary>
/// Reads entityclasses.xml: an entity_class element with name and property elements for each.
/// </summary>
public class EntityClassesFromXml
{
	public static void LoadEntityClasses(XmlFile _xmlFile)
	{
		EntityClass.list.Clear();
		foreach (XmlElement element in _xmlFile.xmlDoc.DocumentElement.SelectNodes("entity_class"))
		{
			EntityClass entityClass = new EntityClass { entityClassName = element.GetAttribute("name") };
			entityClass.Properties.Read(element);
			entityClass.bAllowUserInstantiate = entityClass.Properties.GetBool(EntityClass.PropAllowUserInstantiate);
			EntityClass.list[EntityClass.list.Count] = entityClass;
		}
	}
}
