/*
 * Carries a batch of block changes and the id of the player who made them. The id is optional: a
 * null id is written as an empty string, and Read turns an empty string back into null. On the
 * server, Process relays this same package to clients before applying the changes locally through
 * ChangeBlocks.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NetPackage_SetBlock : Package
{
	private List<BlockChangeInfo> blockChanges;

	private string persistentPlayerId;

	public NetPackage_SetBlock()
	{
	}

	public NetPackage_SetBlock(PersistentPlayerData _persistentPlayerData, List<BlockChangeInfo> _blockChanges)
	{
		persistentPlayerId = _persistentPlayerData?.PlayerId;
		blockChanges = _blockChanges;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.SetBlock;
	}

	public override void Read(BinaryReader _reader)
	{
		persistentPlayerId = _reader.ReadString();
		if (persistentPlayerId.Length == 0)
		{
			persistentPlayerId = null;
		}
		int num = _reader.ReadInt16();
		blockChanges = new List<BlockChangeInfo>();
		for (int i = 0; i < num; i++)
		{
			BlockChangeInfo blockChangeInfo = new BlockChangeInfo();
			blockChangeInfo.Read(_reader);
			blockChanges.Add(blockChangeInfo);
		}
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(persistentPlayerId ?? string.Empty);
		int count = blockChanges.Count;
		// The count goes out as a signed 16-bit value. A batch must therefore hold at most 32767
		// changes for Read to loop over the right number.
		_writer.Write((short)count);
		for (int i = 0; i < count; i++)
		{
			blockChanges[i].Write(_writer);
		}
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (Network.isServer)
		{
			_netConnectionCallback.SetBlocksOnClients(-1, this);
		}
		_netConnectionCallback.ChangeBlocks(persistentPlayerId, blockChanges);
	}

	public override int GetEstimatedPackageSize()
	{
		return blockChanges.Count * 16;
	}
}
