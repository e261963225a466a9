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

		public void Read(System.IO.BinaryReader _br)
		{
			name = _br.ReadString();
			count = _br.ReadInt32();
			for (int i = _br.ReadInt32(); i > 0; i--)
			{
				ingredients.Add(new ItemStack(new ItemValue { type = _br.ReadInt32(), blockinst = _br.ReadByte() }, _br.ReadInt32()));
			}
		}

		public void Write(System.IO.BinaryWriter _bw)
		{
			_bw.Write(name);
			_bw.Write(count);
			_bw.Write(ingredients.Count);
			foreach (ItemStack stack in ingredients)
			{
				_bw.Write(stack.itemValue.type);
				_bw.Write(stack.itemValue.blockinst);
				_bw.Write(stack.count);
			}
		}

		/// <summary>
		/// A recipe that came over the network is whole as it is read: nothing is left to resolve.
		/// </summary>
		public void Init()
		{
		}
	}

	public static List<Recipe> recipes = new List<Recipe>();

	public static Recipe[] GetAllRecipes()
	{
		return recipes.ToArray();
	}

	public static void ClearAllRecipes()
	{
		recipes.Clear();
	}

	public static void AddRecipe(Recipe _recipe)
	{
		recipes.Add(_recipe);
	}

	public static void Cleanup()
	{
		recipes.Clear();
	}
}
