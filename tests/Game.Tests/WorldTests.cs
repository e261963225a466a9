using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene's jobs, each in a world made in a temporary folder.
/// </summary>
public class WorldTests : IDisposable
{
	private string oldPersistent = Application.persistentFolder, oldData = Application.dataFolder;

	private string folder = Path.Combine(Path.GetTempPath(), "worldtests_" + Guid.NewGuid().ToString("N"));

	public WorldTests()
	{
		Application.persistentFolder = folder;
		Application.dataFolder = AppContext.BaseDirectory;
	}

	public void Dispose()
	{
		Application.persistentFolder = oldPersistent;
		Application.dataFolder = oldData;
		Directory.Delete(folder, true);
	}

	private static string Worlds
	{
		get { return GamePaths.GetPath("Data/Worlds"); }
	}

	[Fact]
	public void PrepareWorldSaveCopiesTheWorldHeaderWithTheSpawnFlags()
	{
		WorldFileHeader level = new WorldFileHeader();
		level.worldTime = 5000;
		level.Save(Worlds + "/Island/main.ttw");
		Directory.CreateDirectory(Worlds + "/Island/Saves/Mine/Region");
		WorldHelpers.PrepareWorldSave("Island", "Mine", true, false, true);
		WorldFileHeader save = new WorldFileHeader();
		Assert.True(save.Load(Worlds + "/Island/Saves/Mine/main.ttw"));
		Assert.Equal(5000ul, save.worldTime);
		Assert.Equal(270, save.nextEntityID);
		Assert.True(save.bSpawnBiomeEntities && !save.bSpawnPOIEntites && save.bSpawnDynamicEntites);
		Assert.False(Directory.Exists(Worlds + "/Island/Saves/Mine/Region"));
	}
}
