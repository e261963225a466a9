/*
 * Two-part sleeping bag that becomes the placing player's only spawn point, with the second half
 * placed at an offset that depends on rotation. Removal clears the partner through the base class
 * and then notifies the game manager. Removal is refused while another player has this position as
 * a spawn point.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockSleepingBag : BlockSiblingRemove
{
	public BlockSleepingBag()
	{
	}

	/// <summary>
	/// Offset of the second half for each rotation; unknown rotations give zero.
	/// </summary>
	private Vector3i getSpawnPointSibling(int _rotation)
	{
		switch (_rotation)
		{
			case 0:
				return new Vector3i(0, 0, 1);
			case 1:
				return new Vector3i(1, 0, 0);
			case 2:
				return new Vector3i(0, 0, -1);
			case 3:
				return new Vector3i(-1, 0, 0);
			default:
				return Vector3i.zero;
		}
	}

	public override bool CanPlaceBlockAt(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		Vector3i _blockPos = new Vector3i(_x, _y, _z);
		if (!base.CanPlaceBlockAt(_world, _x, _y, _z, _blockValue))
		{
			return false;
		}
		// The cell where the second half will go must be air.
		return _world.GetBlock(_blockPos + getSpawnPointSibling(_blockValue.Rotation)).Equals(BlockValue.Air);
	}

	public override BlockValue OnEntityPlaced(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, LivingEntity _entityAlive)
	{
		Vector3i _blockPos = new Vector3i(_x, _y, _z);
		if (_entityAlive is EntityPlayer)
		{
			((EntityPlayer)_entityAlive).SpawnPoints = new List<Vector3i> { _blockPos };
			((EntityPlayer)_entityAlive).selectedSpawnPointKey = _entityAlive.EntityId;
			// The second half is the default value with the same rotation.
			BlockValue secondHalf = defaultBlockValue;
			secondHalf.Rotation = _blockValue.Rotation;
			_world.SetBlockRPC(_blockPos + getSpawnPointSibling(_blockValue.Rotation), secondHalf);
		}
		return _blockValue;
    }

	public override void OnBlockRemovedFromChunk(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
		base.OnBlockRemovedFromChunk(_world, _chunk, _x, _y, _z, _blockValue);
		_world.GetGameManager().SpawnPointRemoved(_x, _y, _z);
	}

	private bool sleeperIsOtherPlayer(Chunk2 _world, BlockValue _blockValue, Vector3i _blockPos, EntityBase _entity, out int _ownerId)
	{
		// Scans every player's spawn points for an exact position match, and the first match
		// decides.
		List<EntityPlayer> players = new List<EntityPlayer>(((World)_world).Players.Values);
		for (int i = 0; i < players.Count; i++)
		{
			int scount = players[i].SpawnPoints.Count;
			for (int j = 0; j < scount; j++)
			{
				if (players[i].SpawnPoints[j].x == _blockPos.x)//x
				{
					if (players[i].SpawnPoints[j].y == _blockPos.y)//y
					{
						if (players[i].SpawnPoints[j].z == _blockPos.z)//z
						{
							_ownerId = players[i].EntityId;
							// True when the bag belongs to a player other than _entity.
							return _entity.EntityId != players[i].EntityId;
						}
					}
				}
			}
		}
		// With no owner, -1 is reported and removal is allowed.
		_ownerId = -1;
		return false;
	}

    public override bool CanBlockBeRemoved(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _player)
	{
		int ownerId;
		if (!sleeperIsOtherPlayer(_world, _blockValue, new Vector3i(_x, _y, _z), _player, out ownerId))
		{
			// An unowned bag, or one owned by _player, follows the base removal rules.
			return base.CanBlockBeRemoved(_world, _x, _y, _z, _blockValue, _player);
		}
		return false;
	}
}
