using System.IO;

/// <summary>
/// The state of a block that its chunk keeps, such as a spawner's: where it stands in the chunk
/// and the entity it belongs to. The chunk saves it, and the world ticks it.
/// </summary>
public abstract class TileEntity
{
	public Vector3i localChunkPos;

	public int entityId = -1;

	protected Chunk chunk;

	/// <summary>
	/// Set on the copy the server took from a client's update.
	/// </summary>
	public bool IsSetToServer;

	public TileEntity(Chunk _chunk)
	{
		chunk = _chunk;
	}

	public static TileEntity Instantiate(TileEntityType _type, Chunk _chunk)
	{
		switch (_type)
		{
			case TileEntityType.MobSpawner:
				return new TileEntityMobSpawner(_chunk);
			case TileEntityType.Forge:
				return new TileEntityForge(_chunk);
			case TileEntityType.Loot:
				return new TileEntityLootContainer(_chunk);
			case TileEntityType.SecureDoor:
				return new TileEntitySecureDoor(_chunk);
		}
		return null;
	}

	public abstract TileEntityType GetTileEntityType();

	public Vector3i ToWorldPos()
	{
		return chunk.GetWorldPos() + localChunkPos;
	}

	public virtual void UpdateTick(World _world)
	{
	}

	/// <summary>
	/// The first player within _xz blocks across and from _yBelow blocks below to _yAbove above.
	/// </summary>
	protected EntityPlayer checkPlayerNearby(World _world, int _xz, int _yBelow, int _yAbove)
	{
		Vector3i pos = ToWorldPos();
		foreach (EntityPlayer player in _world.Players.Values)
		{
			if (System.Math.Abs(player.PosX - pos.x) <= _xz && System.Math.Abs(player.PosZ - pos.z) <= _xz && player.PosY >= pos.y - _yBelow && player.PosY <= pos.y + _yAbove)
			{
				return player;
			}
		}
		return null;
	}

	public int GetClrIdx()
	{
		return chunk.ClrIdx;
	}

	/// <summary>
	/// The chunk is saved with the change, which goes to the other sides: from a client to its
	/// server, from a server to its clients.
	/// </summary>
	protected void setModified()
	{
		chunk.NeedsSaveToDisk = true;
		ConnectionManager connectionManager = SingletonMonoBehaviour<ConnectionManager>.Instance;
		if (connectionManager != null)
		{
			connectionManager.SendToOthers(NetworkNotificationType.TileEntitiyChanged, new NetPackage_TileEntityUpdate(this));
		}
	}

	/// <summary>
	/// The chunk is saved with a change that came from a client.
	/// </summary>
	public void SetChunkModified()
	{
		chunk.NeedsSaveToDisk = true;
	}

	/// <summary>
	/// A change came from the other side. Nothing here watches a tile entity: its window reads it
	/// as it draws.
	/// </summary>
	public void NotifyListeners()
	{
	}

	public virtual void read(BinaryReader _br, bool _eStreamMode)
	{
		localChunkPos = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
		entityId = _br.ReadInt32();
	}

	public virtual void write(BinaryWriter _bw, bool _eStreamMode)
	{
		_bw.Write(localChunkPos.x);
		_bw.Write(localChunkPos.y);
		_bw.Write(localChunkPos.z);
		_bw.Write(entityId);
	}
}
