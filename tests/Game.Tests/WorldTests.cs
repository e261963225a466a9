/*
 * Runs each test against a real game scene whose saves go to a fresh temporary folder. The
 * constructor points Application.persistentFolder there and dataFolder at the test binaries.
 * Dispose ends the scene, clears the quit flag, restores both folders and deletes the temporary
 * one. StartGame stores the level, the save name and a free server port in GamePrefs and builds
 * the host scene, while EndScene shuts every GameManager down. Several tests call StartGame again
 * after Shutdown to check what was saved, and xUnit makes a new instance per test, so no two tests
 * share a folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene's jobs, each in a world made in a temporary folder.
/// </summary>
public class WorldTests : IDisposable
{
	/// <summary>
	/// Field initializers run before the constructor body, so these keep the folders as they were
	/// before the redirect.
	/// </summary>
	private string oldPersistent = Application.persistentFolder, oldData = Application.dataFolder;

	private string folder = Path.Combine(Path.GetTempPath(), "worldtests_" + Guid.NewGuid().ToString("N"));

	public WorldTests()
	{
		Application.persistentFolder = folder;
		Application.dataFolder = AppContext.BaseDirectory;
	}

	public void Dispose()
	{
		EndScene();
		// A dedicated-server shutdown sets quitRequested, as
		// ShutdownSavesAndTheNextStartResumesTheSave checks. Clearing it here stops the flag from
		// carrying into the next test.
		Application.quitRequested = false;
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
		// The three flags are expected in the save header in this order: biome, POI and dynamic
		// entities. The save's Region folder is expected to be removed.
		WorldHelpers.PrepareWorldSave("Island", "Mine", true, false, true);
		WorldFileHeader save = new WorldFileHeader();
		Assert.True(save.Load(Worlds + "/Island/Saves/Mine/main.ttw"));
		Assert.Equal(5000ul, save.worldTime);
		Assert.Equal(270, save.nextEntityID);
		Assert.True(save.bSpawnBiomeEntities && !save.bSpawnPOIEntites && save.bSpawnDynamicEntites);
		Assert.False(Directory.Exists(Worlds + "/Island/Saves/Mine/Region"));
	}

	/// <summary>
	/// Shuts the game down and loads an empty scene, which takes the game scene's objects away.
	/// </summary>
	internal static void EndScene()
	{
		foreach (GameManager gm in UnityEngine.Object.FindObjectsOfType(typeof(GameManager)))
		{
			gm.Shutdown();
		}
		// Registering an empty build under the name "Empty" lets LoadLevel replace the game scene
		// with nothing.
		Engine.RegisterScene("Empty", () => { });
		Engine.LoadLevel("Empty");
	}

	/// <summary>
	/// Scene1 as the host builds it, on the save _game of the level _level; a server listens on a
	/// free port.
	/// </summary>
	internal static GameManager StartGame(string _level, string _game)
	{
		GamePrefs.Set(GamePrefsEnum.GameLevelName, _level);
		GamePrefs.Set(GamePrefsEnum.GameName, _game);
		// Binding port 0 lets the system pick a free port. The listener is stopped again so the
		// server can bind that port itself.
		System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		free.Start();
		GamePrefs.Set(GamePrefsEnum.GameServerPort, ((System.Net.IPEndPoint)free.LocalEndpoint).Port);
		free.Stop();
		Host.BuildScene1();
		return (GameManager)UnityEngine.Object.FindObjectsOfType(typeof(GameManager)).Last();
	}

	[Fact]
	public void FlatWorldIsWrittenAndReadBack()
	{
		WorldStaticData.Cleanup();
		WorldHelpers.GenerateFlatWorld("Flat", 2);
		WorldFileHeader header = new WorldFileHeader();
		Assert.True(header.Load(Worlds + "/Flat/main.ttw"));
		Assert.Equal(new Vector2i(-1, -1), header.posWorldMin);
		// The generated world's header starts at (-1, -1) and its Default save holds nine files.
		// The game then reads this chunk from disk instead of generating it.
		Assert.Equal(9, Directory.GetFiles(RegionFileCache.MakeSaveDirName("Flat", "Default")).Length);
		GameManager gm = StartGame("Flat", "Default");
		Chunk chunk = gm.World.GetChunkFromWorldPos(new Vector3i(-1, 0, 20));
		Assert.True(chunk.IsLoadedFromDisk);
		// In the flat layout, layer cGroundHeight - 1 is grass, layer 0 is stone, and
		// cGroundHeight itself is air, type 0.
		Assert.Equal("grass", Block.Blocks[gm.World.GetBlock(-1, ChunkProviderGenerateFlat.cGroundHeight - 1, 20).Type].GetName());
		Assert.Equal("stone", Block.Blocks[gm.World.GetBlock(-1, 0, 20).Type].GetName());
		Assert.Equal(0, gm.World.GetBlock(-1, ChunkProviderGenerateFlat.cGroundHeight, 20).Type);
	}

	[Fact]
	public void GameSceneTicksTheWorldTime()
	{
		GameManager gm = StartGame("Ticks", "Game");
		ulong start = gm.World.worldTime;
		for (int i = 0; i < 10; i++)
		{
			Engine.Frame();
		}
		// The world ticks once per engine frame, so ten frames advance worldTime by exactly ten.
		Assert.Equal(start + 10, gm.World.worldTime);
	}

	[Fact]
	public void ShutdownSavesAndTheNextStartResumesTheSave()
	{
		// As a dedicated server, Shutdown also requests the application to quit and leaves World
		// null, as asserted below.
		GamePrefs.Set(GamePrefsEnum.GameDedicatedServer, true);
		GameManager gm = StartGame("Server", "Game");
		Assert.True(GameManager.IsDedicatedServer);
		gm.World.worldTime = 1234;
		gm.Shutdown();
		Assert.True(Application.quitRequested);
		Assert.Null(gm.World);
		// The second StartGame uses the same level and save names, so it reads back the time that
		// was saved at shutdown.
		Assert.Equal(1234ul, StartGame("Server", "Game").World.worldTime);
		GamePrefs.Set(GamePrefsEnum.GameDedicatedServer, false);
	}

	[Fact]
	public void ChangedBlockIsSavedAndLoadedBack()
	{
		GameManager gm = StartGame("Blocks", "Game");
		BlockValue dirt = ItemBase.GetItem("dirt").ToBlockValue();
		// Comparing rawData checks the whole stored value, and Rotation 3 is also checked on its
		// own after the reload.
		dirt.Rotation = 3;
		gm.SetBlock(new Vector3i(5, 70, -3), dirt, true);
		gm.Shutdown();
		BlockValue read = StartGame("Blocks", "Game").World.GetBlock(5, 70, -3);
		Assert.Equal(dirt.rawData, read.rawData);
		Assert.Equal(3, read.Rotation);
	}

	[Fact]
	public void ScheduledTickRemovesAPlantThatCannotGrowThere()
	{
		GameManager gm = StartGame("Plants", "Game");
		// cGroundHeight is the first air layer (see FlatWorldIsWrittenAndReadBack), so the stone
		// and the berry stack on top of the ground.
		int y = ChunkProviderGenerateFlat.cGroundHeight;
		BlockValue berry = ItemBase.GetItem("blueberry").ToBlockValue();
		gm.SetBlock(new Vector3i(2, y, 2), ItemBase.GetItem("stone").ToBlockValue(), true);
		gm.SetBlock(new Vector3i(2, y + 1, 2), berry, true);
		// The tick is scheduled 5 ticks ahead. After four World.Tick calls the berry is still
		// there, and the fifth call removes it and drops it as an item entity.
		gm.World.TickScheduler.ScheduleTick(2, y + 1, 2, berry.Type, 5);
		for (int i = 0; i < 4; i++)
		{
			gm.World.Tick(new System.Collections.Generic.HashSet<long>(), null);
		}
		Assert.Equal(berry.Type, gm.World.GetBlock(2, y + 1, 2).Type);
		gm.World.Tick(new System.Collections.Generic.HashSet<long>(), null);
		Assert.Equal(0, gm.World.GetBlock(2, y + 1, 2).Type);
		Assert.Contains(gm.World.Entities.Values, e => e is EntityItem && ((EntityItem)e).itemStack.itemValue.type == berry.Type);
	}

	[Fact]
	public void SavingKeepsTheChunksTheWorldStillUses()
	{
		GameManager gm = StartGame("Kept", "Game");
		BlockValue dirt = ItemBase.GetItem("dirt").ToBlockValue();
		gm.SetBlock(new Vector3i(1, 70, 1), dirt, true);
		gm.SaveWorld();
		// A chunk allocated from the pool after saving must not be one the cache still holds. That
		// would mean saving had handed a chunk still in use back to the pool.
		Assert.DoesNotContain(ChunkMemoryPools.PoolChunks.AllocSync(true), gm.World.ChunkCache.GetChunkArray());
		Assert.Equal(dirt.Type, gm.World.GetBlock(1, 70, 1).Type);
	}

	[Fact]
	public void MeshesBuiltAroundAnAirPocketBelowTheSurfaceKeepTheColumnHeight()
	{
		GameManager gm = StartGame("Pocket", "Game");
		// Cells 40 to 43 of column (3, 3) are emptied, and a collider mesh is built around y 42.
		// The column's stored height must still be cGroundHeight.
		for (int y = 40; y < 44; y++)
		{
			gm.SetBlock(new Vector3i(3, y, 3), BlockValue.Air, true);
		}
		WorldHelpers.BuildChunkColliderObject(gm.World, new Vector3(3.5f, 42f, 3.5f), 1, 0f, null);
		Chunk chunk = gm.World.GetChunkFromWorldPos(new Vector3i(3, 0, 3));
		Assert.Equal(ChunkProviderGenerateFlat.cGroundHeight, chunk.GetHeight(ChunkData.WrapToOffset(3, 3)));
	}

	/// <summary>
	/// A cache of one chunk, to which _count changed chunks are added in a row: each drops the one
	/// before into the save queue.
	/// </summary>
	private static RegionFileCache DropChangedChunks(string _dir, int _count)
	{
		// The third argument is the cache size, one chunk, so adding chunk x drops chunk x - 1.
		RegionFileCache cache = new RegionFileCache(null, _dir, 1, true);
		for (int x = 0; x < _count; x++)
		{
			Chunk chunk = ChunkMemoryPools.PoolChunks.AllocSync(true);
			// Only X changes, so each chunk gets its own key, and every chunk gets dirt at (1, 70,
			// 1).
			chunk.X = x;
			chunk.SetBlock(1, 70, 1, ItemBase.GetItem("dirt").ToBlockValue());
			cache.AddChunk(chunk);
		}
		return cache;
	}

	[Fact]
	public void ADroppedChunkStillWaitingToBeSavedIsReadBackWithItsChange()
	{
		StartGame("Dropped", "Game");
		RegionFileCache cache = DropChangedChunks(RegionFileCache.MakeSaveDirName("Dropped", "Other"), 5);
		// Chunk 0 was dropped when chunk 1 arrived. GetChunk must still return it with its dirt
		// block.
		Assert.Equal(ItemBase.GetItem("dirt").ToBlockValue().Type, cache.GetChunk(WorldChunkCache.makeKey(0, 0)).GetBlock(1, 70, 1).Type);
		cache.Cleanup();
	}

	[Fact]
	public void CleanupSavesTheDroppedChunksStillInTheQueue()
	{
		StartGame("Queued", "Game");
		string dir = RegionFileCache.MakeSaveDirName("Queued", "Other");
		// Passing 201 chunks through a cache of one drops 200 of them, and after Cleanup the
		// folder must hold exactly 200 files.
		DropChangedChunks(dir, 201).Cleanup();
		Assert.Equal(200, Directory.GetFiles(dir).Length);
	}

	[Fact]
	public void ABrokenChunkFileIsDroppedAndTheChunkMadeAgain()
	{
		string region = RegionFileCache.MakeSaveDirName("Broken", "Game");
		Directory.CreateDirectory(region);
		// Text that is not chunk data is written under a region file name of the save.
		File.WriteAllText(region + "/r.0.0.ttc", "not a chunk");
		GameManager gm = StartGame("Broken", "Game");
		// The chunk is generated again as flat ground with grass on top, and the unreadable file
		// is deleted.
		Assert.Equal("grass", Block.Blocks[gm.World.GetBlock(3, ChunkProviderGenerateFlat.cGroundHeight - 1, 3).Type].GetName());
		Assert.False(File.Exists(region + "/r.0.0.ttc"));
	}
}
