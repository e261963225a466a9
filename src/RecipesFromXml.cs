using System.Xml;

/// <summary>
/// Reads recipes.xml: a recipe element with name and count, its ingredient elements with name
/// and count.
/// </summary>
public class RecipesFromXml
{
	public static void LoadRecipies(XmlFile _xmlFile)
	{
		CraftingManager.recipes.Clear();
		foreach (XmlElement element in _xmlFile.xmlDoc.DocumentElement.SelectNodes("recipe"))
		{
			CraftingManager.Recipe recipe = new CraftingManager.Recipe { name = element.GetAttribute("name"), count = int.Parse(element.GetAttribute("count")) };
			foreach (XmlElement ingredient in element.SelectNodes("ingredient"))
			{
				recipe.ingredients.Add(new ItemStack(ItemBase.GetItem(ingredient.GetAttribute("name")), int.Parse(ingredient.GetAttribute("count"))));
			}
			CraftingManager.recipes.Add(recipe);
		}
	}
}
