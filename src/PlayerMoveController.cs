using UnityEngine;

/// <summary>
/// The local player's controls: while the player is active and controllable, each frame the keys
/// become its MovementInput (W/S forward and back, A/D sideways, left shift runs, space jumps, C
/// crouches, the arrow keys look around) and move it. It also respawns the player.
/// It holds the item of the held toolbelt slot, which the number keys pick: the item's object
/// focuses the block the player looks at and hears the keys, the left mouse button (its action,
/// and the attack of an item that has one) and the right one (its other action; a block is
/// placed on the face looked at). The use key activates the block looked at, or else picks it up.
/// The toolbelt, the item's HUD and what the use key does to the block looked at are drawn.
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
	/// How far the player reaches to the block it looks at.
	/// </summary>
	public float reach = 8f;

	/// <summary>
	/// The key that uses the block looked at; its name fills the block's activation text.
	/// </summary>
	public KeyCode useKey = KeyCode.F;

	/// <summary>
	/// The block looked at, or zero for none.
	/// </summary>
	private Vector3i focusedBlockPos;

	private ItemOld holdingItem;

	private ItemStack holdingStack;

	private GUICompToolbarInventory toolbar;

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
		updateHolding();
	}

	/// <summary>
	/// The held object follows the held stack, is told the block looked at, and hears the keys
	/// and the mouse buttons.
	/// </summary>
	private void updateHolding()
	{
		Inventory inventory = entityPlayer.inventory;
		// The keys 1 to 9 and 0 are the short keys 0 to 9; the held item may take them, else the
		// first nine pick the toolbelt slot, as the scroll wheel steps through it.
		for (int i = 0; i < 10; i++)
		{
			if (Input.GetKeyDown(i == 9 ? KeyCode.Alpha0 : KeyCode.Alpha1 + i) && (holdingItem == null || holdingItem.ConsumeShortkey(i) != -1) && i < 9)
			{
				inventory.SetHoldingItemIdx(i);
			}
		}
		float scroll = Input.GetAxis("Mouse ScrollWheel");
		if (scroll != 0f && (holdingItem == null || !holdingItem.ConsumeScrollWheel(scroll)))
		{
			inventory.SetHoldingItemIdx((inventory.holdingItemIdx + (scroll < 0f ? 1 : 8)) % 9);
		}
		ItemStack stack = inventory.GetItem(inventory.holdingItemIdx);
		if (stack != holdingStack)
		{
			if (holdingItem != null)
			{
				holdingItem.StopHolding();
				ItemOld.DestroyItem(holdingItem);
				holdingItem = null;
			}
			holdingStack = stack;
			if (!stack.IsEmpty())
			{
				holdingItem = ItemOld.CreateItem(entityPlayer, new BlockValue(stack.itemValue.rawData), stack.count, entityPlayer.EntityId);
				// The object holds the stack itself, so what it uses up leaves the toolbelt.
				holdingItem.data = stack;
				entityPlayer.SetHoldingItemTransform(holdingItem.transform);
				holdingItem.StartHolding();
			}
		}
		World world = entityPlayer.GameWorld;
		Ray ray = entityPlayer.GetLookRay();
		bool focused = Voxel.Raycast(world, ray.origin, ray.direction, reach, true, false);
		Voxel.HitInfo hit = Voxel.voxelRayHitInfo;
		focusedBlockPos = focused ? hit.blockPos : Vector3i.zero;
		if (focused && Input.GetKeyDown(useKey))
		{
			BlockValue blockValue = world.GetBlock(hit.blockPos);
			Block block = Block.Blocks[blockValue.Type];
			if (!block.OnBlockActivated(world, hit.blockPos.x, hit.blockPos.y, hit.blockPos.z, blockValue, entityPlayer))
			{
				block.TryPickup(world, hit.blockPos.x, hit.blockPos.y, hit.blockPos.z, blockValue, entityPlayer);
			}
		}
		if (holdingItem == null)
		{
			return;
		}
		holdingItem.SetLastFocusedBlock(focusedBlockPos);
		holdingItem.CheckKeys();
		if (Input.GetKeyDown(KeyCode.Mouse0))
		{
			holdingItem.ExecuteAction();
			attack(inventory, false);
		}
		if (Input.GetKeyUp(KeyCode.Mouse0))
		{
			holdingItem.ExecuteActionReleased();
			attack(inventory, true);
		}
		if (Input.GetKeyDown(KeyCode.Mouse1))
		{
			holdingItem.ExecuteAlternativeAction();
			if (focused && holdingItem.CanPlace() && stack.itemValue.type < Block.BlockCount)
			{
				entityPlayer.GameWorld.GetGameManager().SetBlock(hit.blockPos + FaceOffset(hit.blockFace), stack.itemValue.ToBlockValue(), true);
				inventory.DecHoldingItem(1);
			}
		}
		if (Input.GetKeyUp(KeyCode.Mouse1))
		{
			holdingItem.ExecuteAlternativeActionReleased();
		}
	}

	private void attack(Inventory _inventory, bool _bReleased)
	{
		if (_inventory.holdingItem.AttackAction != null)
		{
			entityPlayer.Attack(_bReleased);
		}
	}

	/// <summary>
	/// The step from a block to the cell in front of its face.
	/// </summary>
	private static Vector3i FaceOffset(BlockFace _face)
	{
		switch (_face)
		{
			case BlockFace.Top:
				return new Vector3i(0, 1, 0);
			case BlockFace.Bottom:
				return new Vector3i(0, -1, 0);
			case BlockFace.North:
				return new Vector3i(0, 0, 1);
			case BlockFace.South:
				return new Vector3i(0, 0, -1);
			case BlockFace.East:
				return new Vector3i(1, 0, 0);
			case BlockFace.West:
				return new Vector3i(-1, 0, 0);
		}
		return Vector3i.zero;
	}

	/// <summary>
	/// The toolbelt at the bottom of the screen, the held item's HUD, and the activation text of
	/// the block looked at with the use key's name.
	/// </summary>
	private void OnGUI()
	{
		if (!bActivePlayer)
		{
			return;
		}
		if (toolbar == null)
		{
			toolbar = new GUICompToolbarInventory(entityPlayer.GameWorld.GetGameManager(), entityPlayer);
		}
		toolbar.OnGUI();
		if (holdingItem != null)
		{
			holdingItem.OnHUD(Screen.width / 2, Screen.height / 2);
		}
		BlockValue focusedBlock = entityPlayer.GameWorld.GetBlock(focusedBlockPos);
		string text = focusedBlockPos == Vector3i.zero ? null : Block.Blocks[focusedBlock.Type].GetActivationText(focusedBlock);
		if (text != null)
		{
			GUI.Label(new Rect(Screen.width / 2 + 10, Screen.height / 2 + 10, 300f, 22f), string.Format(text, useKey), GUIInGame.guiStyleUI);
		}
	}

	/// <summary>
	/// Puts the player at its own spawn point, such as its sleeping bag, else at a random player
	/// start point of the world, or else on the ground at the world's centre, alive and at rest,
	/// and gives it back its controls. A teleported player lands on the ground where it was put, or
	/// stays there outside the world's chunks.
	/// </summary>
	public void Respawn(RespawnType _reason)
	{
		World world = entityPlayer.GameWorld;
		entityPlayer.BeforePlayerRespawn(_reason);
		Vector3 pos;
		Vector3i at = World.worldToBlockPos(entityPlayer.GetPosition());
		Chunk chunkAt = world.GetChunkFromWorldPos(at);
		if (_reason == RespawnType.Teleport)
		{
			pos = chunkAt == null ? entityPlayer.GetPosition() : new Vector3(entityPlayer.PosX, chunkAt.GetHeight(ChunkData.WrapToOffset(World.toBlockXZ(at.x), World.toBlockXZ(at.z))), entityPlayer.PosZ);
		}
		else if (entityPlayer.SpawnPoints.Count > 0)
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
