using System.Collections.Generic;

/// <summary>
/// The recipes of recipes.xml: what each makes, how many, and from which ingredients.
/// </summary>
public class CraftingManager
{
	public class Recipe
	{
		public string name;

		public int count;

		public List<ItemStack> ingredients = new List<ItemStack>();
	}

	public static List<Recipe> recipes = new List<Recipe>();

	public static void Cleanup()
	{
		recipes.Clear();
	}
}
