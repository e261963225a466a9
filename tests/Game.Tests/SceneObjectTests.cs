using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene's world object, clouds and biome, in a game with a screen.
/// </summary>
public class SceneObjectTests : ServerSceneTests
{
	private static void Frames(int _n)
	{
		for (int i = 0; i < _n; i++)
		{
			Engine.Frame();
		}
	}

	/// <summary>
	/// Water shows closer than 5 chunks; x -0.5 is in chunk -1, 5 chunks from chunk 4.
	/// </summary>
	[Fact]
	public void WorldObjectHidesAFarChunksMeshAndShowsItAgain()
	{
		GameObject water = gm.m_ChunkManager.GetChunks().First(c => c.chunk.X == 4 && c.chunk.Z == 0).m_MeshesGO[BlockDescriptions.MESH_WATER];
		player.setPosition(-0.5f, grass, 0.5f);
		Frames(41);
		Assert.False(water.activeSelf);
		player.setPosition(0.5f, grass, 0.5f);
		Frames(41);
		Assert.True(water.activeSelf);
	}

	/// <summary>
	/// The flat ground of a chunk inside the world shows only its top faces; the object goes when
	/// the chunk is unloaded.
	/// </summary>
	[Fact]
	public void ChunkObjectTakesTheMeshesBuiltForItsChunkAndGoesWithIt()
	{
		ChunkGameObject chunk = gm.m_ChunkManager.GetChunks().First(c => gm.World.NeighbourChunksLoaded(c.chunk));
		for (int i = 0; i < 500 && !chunk.bMeshesBuilt; i++)
		{
			System.Threading.Thread.Sleep(10);
		}
		Frames(1);
		Assert.Equal(16 * 16 * 4, chunk.m_MeshesGO[BlockDescriptions.MESH_OPAQUE].GetComponent<MeshFilter>().mesh.vertices.Length);
		gm.World.ChunkCache.RemoveChunk(chunk.chunk.Key);
		Assert.DoesNotContain(chunk, gm.m_ChunkManager.GetChunks());
	}

	[Fact]
	public void CloudsHaveOneQuadACell()
	{
		Frames(1);
		Mesh clouds = GameObject.Find("Sky/Clouds").GetComponent<MeshFilter>().mesh;
		Assert.Equal(8 * 8 * 4, clouds.vertices.Count(v => v.y == 120f));
	}

	/// <summary>
	/// The mesh builder counts a plant in its column's height; the plant still sees the sun.
	/// </summary>
	[Fact]
	public void PlantSeesTheSunAfterItsChunksMeshesAreBuilt()
	{
		Vector3i pos = new Vector3i(-3, grass, 2);
		gm.SetBlock(pos, Value("blueberry"), true);
		new ChunkMeshBuilder(gm.World).RebuildChunkMeshes(gm.World.GetChunkFromWorldPos(pos));
		Assert.True(gm.World.CanBlockSeeTheSky(pos.x, pos.y, pos.z));
	}

	/// <summary>
	/// Each time the player enters a biome the two biome sources swap and the new loop plays.
	/// </summary>
	[Fact]
	public void EnteringTheBiomeStartsItsLoopOnce()
	{
		Frames(3);
		AudioSource[] playing = player.cameraTransform.GetComponents<AudioSource>().Where(a => a.isPlaying).ToArray();
		Assert.Single(playing);
		Assert.Equal("biome_plains_lp", playing[0].clip.name);
	}
}
