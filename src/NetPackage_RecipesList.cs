/*
 * Replaces the receiver's recipe set with the sender's. Write ignores the recipes field and always
 * sends, count first, every recipe currently held by CraftingManager. Read collects the incoming
 * recipes. Process clears the local set and adds each recipe after calling Init on it.
 */
using System.Collections.Generic;
using System.IO;

public class NetPackage_RecipesList : Package
{
	private List<CraftingManager.Recipe> recipes;

	private static int estimatedPackageSize;

	public NetPackage_RecipesList()
	{
		recipes = new List<CraftingManager.Recipe>();
	}

	public override PackageType GetPackageType()
	{
		return PackageType.RecipesList;
	}

	public override void Read(BinaryReader _reader)
	{
		recipes.Clear();
		int num = _reader.ReadInt32();
		for (int i = 0; i < num; i++)
		{
			CraftingManager.Recipe recipe = new CraftingManager.Recipe();
			recipe.Read(_reader);
			recipes.Add(recipe);
		}
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		CraftingManager.Recipe[] allRecipes = CraftingManager.GetAllRecipes();
		_writer.Write(allRecipes.Length);
		foreach (CraftingManager.Recipe recipe in allRecipes)
		{
			recipe.Write(_writer);
		}
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		CraftingManager.ClearAllRecipes();
		foreach (CraftingManager.Recipe recipe in recipes)
		{
			recipe.Init();
			CraftingManager.AddRecipe(recipe);
		}
	}

	public override int GetEstimatedPackageSize()
	{
		// The size is measured by writing a full package into memory, base header included. It is
		// then cached in a static field shared by all instances, so later calls don't serialize
		// every recipe again.
		if (estimatedPackageSize == 0)
		{
			MemoryStream memoryStream = new MemoryStream();
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			Write(binaryWriter);
			estimatedPackageSize = (int)binaryWriter.BaseStream.Length;
		}
		return estimatedPackageSize;
	}
}
