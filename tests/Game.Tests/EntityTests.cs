/*
 * Starts a game on a new flat world for each test through WorldTests.StartGame, with the app
 * folders pointed at a temporary folder. It checks entity behaviour by running engine frames: the
 * local player walking and jumping from simulated keys, death and respawn, zombie damage and
 * removal, saving and reloading, and spawning through SpawnObjectWindow. Dispose ends the scene,
 * disconnects any server a test opened, and restores the folders.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The entities of the game scene, in a flat world made in a temporary folder.
/// </summary>
public class EntityTests : IDisposable
{
	private string oldPersistent = Application.persistentFolder, oldData = Application.dataFolder;

	private string folder = Path.Combine(Path.GetTempPath(), "entitytests_" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// Height of the flat world's ground surface; a player standing on the grass has PosY equal to
	/// it.
	/// </summary>
	private static int grass = ChunkProviderGenerateFlat.cGroundHeight;

	public EntityTests()
	{
		Application.persistentFolder = folder;
		Application.dataFolder = AppContext.BaseDirectory;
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

	private static void Frames(int _n)
	{
		for (int i = 0; i < _n; i++)
		{
			Engine.Frame();
		}
	}

	[Fact]
	public void LocalPlayerOfAHostedGameLandsOnTheGrassWalksAndJumpsWithTheKeys()
	{
		Network.InitializeServer(4, 25000, false);
		GameManager gm = WorldTests.StartGame("Walk", "Game");
		EntityPlayerMP player = gm.ss.myEntityPlayerMP;
		// The hosted game's local player is the world's entity under myPlayerId.
		Assert.Same(player, gm.World.GetEntity(gm.ss.myPlayerId));
		// Dropped from three blocks up, the player has landed after 40 frames, with PosY equal to
		// grass to three decimals.
		player.setPosition(0.5f, grass + 3f, 0.5f);
		Frames(40);
		Assert.True(player.OnGround);
		Assert.Equal(grass, player.PosY, 3);
		float z = player.PosZ;
		// W held for 5 frames moves the player forward along z by more than 0.1 without leaving
		// the ground.
		Input.Press(KeyCode.W, 5);
		Frames(10);
		Assert.True(player.PosZ > z + 0.1f);
		Assert.Equal(grass, player.PosY, 3);
		Input.Press(KeyCode.Space);
		Frames(3);
		Assert.True(player.PosY > grass + 0.1f);
		// W and LeftShift held together for 30 frames spend stamina, so it falls below the
		// maximum.
		Input.Press(KeyCode.W, 30);
		Input.Press(KeyCode.LeftShift, 30);
		Frames(31);
		Assert.True(player.stamina < player.GetMaxStamina());
	}

	[Fact]
	public void PlayerFallenOutOfTheWorldRespawnsAtTheStartPoint()
	{
		GameManager gm = WorldTests.StartGame("Respawn", "Game");
		gm.SetBlock(new Vector3i(7, grass, -5), ItemBase.GetItem("playerStartPoint").ToBlockValue(), true);
		EntityPlayerMP player = gm.ss.myEntityPlayerMP;
		// At y -70 the player dies on the next frame. After maxDeathTime frames it is alive again
		// on the start point block (7, grass, -5), at that block's centre in x and z: (7.5, grass,
		// -4.5).
		player.setPosition(0.5f, -70f, 0.5f);
		Frames(1);
		Assert.True(player.IsDead);
		Frames(player.maxDeathTime);
		Assert.False(player.IsDead);
		Assert.Equal(new Vector3(7.5f, grass, -4.5f), player.GetPosition());
	}

	[Fact]
	public void ZombieTakesDamageAndDies()
	{
		GameManager gm = WorldTests.StartGame("Zombie", "Game");
		EntityZombie zombie = (EntityZombie)EntityFactory.CreateEntity(gm.World, EntityClass.FromString("zombie01"), new Vector3(3.5f, grass, 3.5f));
		gm.World.SpawnEntityInWorld(zombie, false);
		// The zombie has exactly one sphere collider; it carries the head tag, and its
		// RootTransformReference points back at the zombie.
		SphereCollider head = zombie.GetComponentsInChildren<SphereCollider>().Single();
		Assert.Equal("E_BP_Head", head.tag);
		Assert.Same(zombie.transform, head.GetComponent<RootTransformReference>().RootTransform);
		// Burning damage of 59 leaves the zombie alive and one more kills it, so in whole points
		// its health here is 60.
		Assert.True(zombie.DamageEntity(DamageSource.Burning, 59, false));
		Frames(1);
		Assert.True(zombie.IsAlive());
		zombie.DamageEntity(DamageSource.Burning, 1, false);
		Frames(1);
		Assert.False(zombie.IsAlive());
		// After maxDeathTime frames the world no longer holds the zombie and its Unity object is
		// destroyed, which makes the object test false.
		Frames(zombie.maxDeathTime);
		Assert.Null(gm.World.GetEntity(zombie.EntityId));
		Assert.False(zombie);
	}

	[Fact]
	public void SavedEntityComesBackAtTheNextLoad()
	{
		GameManager gm = WorldTests.StartGame("Saved", "Game");
		EntityBase stag = EntityFactory.CreateEntity(gm.World, EntityClass.FromString("stag"), new Vector3(-20.5f, grass, 9.5f));
		gm.World.SpawnEntityInWorld(stag, false);
		// Ending the scene saves it. Starting the same save again loads the stag with its id, type
		// and position, beside the player, for two entities in all.
		WorldTests.EndScene();
		gm = WorldTests.StartGame("Saved", "Game");
		EntityBase loaded = gm.World.GetEntity(stag.EntityId);
		Assert.IsType<EntityStag>(loaded);
		Assert.Equal(new Vector3(-20.5f, grass, 9.5f), loaded.GetPosition());
		Assert.Equal(2, gm.World.Entities.Count);
	}

	[Fact]
	public void SpawnWindowSpawnsAtTheBlockLookedAt()
	{
		GameManager gm = WorldTests.StartGame("Spawn", "Game");
		Frames(15);
		// The camera looks straight down from (4.5, grass + 5, 4.5), so each spawn targets the
		// block beneath it: the zombie stands at grass + 1, and the start point is recorded at (4,
		// grass, 4).
		Camera.main.transform.position = new Vector3(4.5f, grass + 5f, 4.5f);
		Camera.main.transform.forward = Vector3.down;
		gm.windowManager.Open(SpawnObjectWindow.WindowName, false);
		Network.InitializeServer(4, 25000, false);
		GUI.Click("zombie02");
		Frames(1);
		EntityBase zombie = gm.World.Entities.Values.OfType<EntityZombie02>().Single();
		Assert.True(Vector3.Distance(new Vector3(4.5f, grass + 1f, 4.5f), zombie.GetPosition()) < 0.001f);
		GUI.Click("Level Start Point");
		Frames(1);
		Assert.Equal(new Vector3i(4, grass, 4), gm.World.PlayerStartPoints.Single());
	}
}
