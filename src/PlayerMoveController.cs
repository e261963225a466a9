using UnityEngine;

/// <summary>
/// The local player's controls: while the player is active and controllable, each frame the keys
/// become its MovementInput (W/S forward and back, A/D sideways, left shift runs, space jumps, C
/// crouches, the arrow keys look around) and move it. It also respawns the player.
/// </summary>
public class PlayerMoveController : MonoBehaviour
{
	private bool bControllable;

	private bool bActivePlayer;

	/// <summary>
	/// Degrees the view turns in a frame while an arrow key is held.
	/// </summary>
	public float lookSpeed = 2f;

	/// <summary>
	/// The player on the same object, which is added after the controller wakes.
	/// </summary>
	private EntityPlayerMP entityPlayer
	{
		get { return GetComponent<EntityPlayerMP>(); }
	}

	private static float Axis(KeyCode _plus, KeyCode _minus)
	{
		return (Input.GetKey(_plus) ? 1f : 0f) - (Input.GetKey(_minus) ? 1f : 0f);
	}

	private void Update()
	{
		if (!bActivePlayer || !bControllable || entityPlayer.IsDead)
		{
			return;
		}
		MovementInput input = entityPlayer.movementInput;
		input.moveForward = Axis(KeyCode.W, KeyCode.S);
		input.moveStrafe = Axis(KeyCode.D, KeyCode.A);
		input.running = Input.GetKey(KeyCode.LeftShift);
		input.jump = Input.GetKey(KeyCode.Space);
		input.down = Input.GetKey(KeyCode.C);
		input.rotationX += Axis(KeyCode.RightArrow, KeyCode.LeftArrow) * lookSpeed;
		input.rotationY = Mathf.Clamp(input.rotationY + Axis(KeyCode.DownArrow, KeyCode.UpArrow) * lookSpeed, -89f, 89f);
		entityPlayer.Move();
	}

	/// <summary>
	/// Puts the player at its own spawn point, such as its sleeping bag, else at a random player
	/// start point of the world, or else on the ground at the world's centre, alive and at rest,
	/// and gives it back its controls.
	/// </summary>
	public void Respawn(RespawnType _reason)
	{
		World world = entityPlayer.GameWorld;
		entityPlayer.BeforePlayerRespawn(_reason);
		Vector3 pos;
		if (entityPlayer.SpawnPoints.Count > 0)
		{
			pos = World.blockToTransformPos(entityPlayer.SpawnPoints[0]);
		}
		else if (world.PlayerStartPoints.Count > 0)
		{
			pos = World.blockToTransformPos(world.PlayerStartPoints[Random.Range(0, world.PlayerStartPoints.Count)]);
		}
		else
		{
			Chunk chunk = world.GetChunkFromWorldPos(Vector3i.zero);
			pos = new Vector3(0.5f, chunk.GetHeight(ChunkData.WrapToOffset(0, 0)), 0.5f);
		}
		entityPlayer.setPosition(pos.x, pos.y, pos.z);
		entityPlayer.ResetLastTickPos(pos);
		entityPlayer.SetMotion(0f, 0f, 0f);
		entityPlayer.FallDistance = 0f;
		entityPlayer.AfterPlayerRespawn(_reason, 0);
		entityPlayer.Spawned = true;
		entityPlayer.SetControllable(true);
	}

	public void SetControllable(bool _b)
	{
		bControllable = _b;
	}

	public void SetActivePlayer(bool _b)
	{
		bActivePlayer = _b;
	}
}
