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
