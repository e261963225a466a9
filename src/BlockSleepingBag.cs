using System.Collections.Generic;
using UnityEngine;

public class BlockSleepingBag : BlockSiblingRemove
{
	public BlockSleepingBag()
	{
	}

	/// <summary>
	/// Offset of the second half for each rotation. Any other rotation gives zero.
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

	public override bool CanPlaceBlockAt(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
		if (!base.CanPlaceBlockAt(_world, _clrIdx, _blockPos, _blockValue))
		{
			return false;
		}
		// Placement also needs the second cell to be empty.
		return _world.GetBlock(_clrIdx, _blockPos + getSpawnPointSibling(_blockValue.rotation)).Equals(BlockValue.Empty);
	}

	public override BlockValue OnBlockPlaced(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea, System.Random _rnd)
	{
		// A player's spawn points are replaced by this bag alone, the key is set to the player's
		// id, and the second half is placed with the same rotation.
		if (_ea is EntityPlayer)
		{
			((EntityPlayer)_ea).SpawnPoints.Set(new List<Vector3i> { _blockPos });
			((EntityPlayer)_ea).selectedSpawnPointKey = _ea.EntityId;
			BlockValue blockAir = defaultBlockValue;
			blockAir.rotation = _blockValue.rotation;
			_world.SetBlockRPC(_clrIdx, _blockPos + getSpawnPointSibling(_blockValue.rotation), blockAir);
		}
		return _blockValue;
    }

	public override void OnBlockRemoved(WorldBase _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockRemoved(_world, _chunk, _blockPos, _blockValue);
		// Spawn removal is reported after the base has removed the sibling.
		_world.GetGameManager().SpawnPointRemoved(_blockPos.x, _blockPos.y, _blockPos.z);
	}

	/// <summary>
	/// True when a different player has a spawn point here. The owner's id goes out, or -1 when
	/// nobody owns it. The first match wins.
	/// </summary>
	private bool sleeperIsOtherPlayer(WorldBase par1World, BlockValue par2BlockValue, Vector3i par3BlockPos, EntityAlive par4Entity, out int par5)
	{
		List<EntityPlayer> players = par1World.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			int scount = players[i].SpawnPoints.Count;
			for (int j = 0; j < scount; j++)
			{
				if (players[i].SpawnPoints[j].x == par3BlockPos.x)//x
				{
					if (players[i].SpawnPoints[j].y == par3BlockPos.y)//y
					{
						if (players[i].SpawnPoints[j].z == par3BlockPos.z)//z
						{
							par5 = players[i].EntityId;
							return par4Entity.EntityId != players[i].EntityId;
						}
					}
				}
			}
		}
		par5 = -1;
		return false;
	}

	public override string MakeBlockInfoAtPos(WorldBase _world, BlockValue _blockValue, int _clrIdx, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		int num;
		if (!sleeperIsOtherPlayer(_world, _blockValue, _blockPos, _entityFocusing, out num))
		{
			return base.MakeBlockInfoAtPos(_world, _blockValue, _clrIdx, _blockPos, _entityFocusing);
		}
		EntityAlive entityAlive = _world.GetEntity(num) as EntityAlive;
		// The fallback text is used when the owner isn't found as an EntityAlive.
		string arg = (entityAlive != null) ? entityAlive.EntityName : "an unknown player";
		return string.Format("{0} is owned by {1}", Localization.Get(GetBlockName()), arg);
	}

    /// <summary>
    /// Another player's bag can never be removed. The owner and unclaimed bags follow the base
    /// rules.
    /// </summary>
    public override bool CanBlockBeRemoved(WorldBase _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
	{
		int num;
		if (!sleeperIsOtherPlayer(_world, _blockValue, _blockPos, _player, out num))
		{
			return base.CanBlockBeRemoved(_world, _cIdx, _blockPos, _blockValue, _player);
		}
		return false;
	}
}
