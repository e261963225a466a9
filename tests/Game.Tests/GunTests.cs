using UnityEngine;
using Xunit;

/// <summary>
/// The pistol the local player holds: the left mouse button fires it, its shot explodes where it
/// hits, and the last round reloads the magazine from the bullets the player carries.
/// </summary>
public class GunTests : ServerSceneTests
{
	private void Frames(int _n)
	{
		for (int i = 0; i < _n; i++)
		{
			Engine.Frame();
		}
	}

	/// <summary>
	/// The player at the world's centre holds a pistol with _ammo rounds, looks down at the ground
	/// two blocks ahead and fires once the gun is ready.
	/// </summary>
	private void Fire(int _ammo)
	{
		player.inventory.SetItem(0, ItemBase.GetItem("pistol"), _ammo);
		player.movementInput.rotationY = 30f;
		Frames(15);
		Input.Press(KeyCode.Mouse0);
		Frames(10);
	}

	[Fact]
	public void ShotExplodesAndRemovesTheGroundItHits()
	{
		Fire(8);
		Assert.Equal(7, player.inventory.GetItem(0).count);
		Assert.Equal(0, gm.World.GetBlock(new Vector3i(0, grass - 1, 2)).Type);
		Assert.Equal(Value("grass").Type, gm.World.GetBlock(new Vector3i(0, grass - 1, 8)).Type);
	}

	[Fact]
	public void LastRoundReloadsTheMagazineFromTheBullets()
	{
		player.inventory.SetItem(1, ItemBase.GetItem("bullets"), 3);
		Fire(1);
		Assert.Equal(0, player.inventory.GetItem(0).count);
		Frames(130);
		Assert.Equal(8, player.inventory.GetItem(0).count);
		Assert.Equal(2, player.inventory.GetItem(1).count);
	}

	[Fact]
	public void PlayerWhoDiesAimingSeesHimselfFromBehind()
	{
		player.inventory.SetItem(0, ItemBase.GetItem("pistol"), 8);
		Frames(15);
		Input.Press(KeyCode.Mouse1);
		Frames(3);
		Assert.True(player.AimingGun);
		player.setPosition(0.5f, -70f, 0.5f);
		Frames(3);
		Assert.False(player.bFirstPersonView);
		Transform camera = player.cameraTransform;
		Assert.Equal(EntityPlayerMP.DEFAULT_CAMERA_TPV_DISTANCE, Vector3.Distance(camera.position, camera.parent.position), 1);
	}
}
