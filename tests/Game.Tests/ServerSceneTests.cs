using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of the tests of a game scene on a server, on a flat world in a temporary folder.
/// </summary>
public abstract class ServerSceneTests : IDisposable
{
	private string oldPersistent = Application.persistentFolder, oldData = Application.dataFolder;

	private string folder = Path.Combine(Path.GetTempPath(), "scenetests_" + Guid.NewGuid().ToString("N"));

	protected static int grass = ChunkProviderGenerateFlat.cGroundHeight;

	protected GameManager gm;

	protected EntityPlayerMP player;

	protected ServerSceneTests()
	{
		Application.persistentFolder = folder;
		Application.dataFolder = AppContext.BaseDirectory;
		Network.InitializeServer(4, 25000, false);
		// The server's start is told in the next frame; it is over before the game starts.
		Engine.Frame();
		gm = WorldTests.StartGame("Level", "Game");
		player = gm.ss.myEntityPlayerMP;
	}

	public void Dispose()
	{
		WorldTests.EndScene();
		Network.Disconnect();
		Application.quitRequested = false;
		Application.persistentFolder = oldPersistent;
		Application.dataFolder = oldData;
		Directory.Delete(folder, true);
	}

	protected static BlockValue Value(string _name)
	{
		return ItemBase.GetItem(_name).ToBlockValue();
	}
}
