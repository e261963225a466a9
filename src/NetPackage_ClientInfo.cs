/*
 * Shares each connected player's average ping. The building constructor resolves each client to
 * its player entity, stores the ping on that entity, and collects id/ping pairs into two
 * index-aligned lists. The receiving side reads those pairs and copies each ping onto the matching
 * local player, skipping ids it doesn't know.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NetPackage_ClientInfo : Package
{
	private List<int> entityIds = new List<int>();

	private List<int> pings = new List<int>();

	public NetPackage_ClientInfo()
	{
	}

	public NetPackage_ClientInfo(World _world, ICollection<ClientInfo> _clients, ConnectionManager _cm)
	{
		entityIds.Clear();
		pings.Clear();
		foreach (ClientInfo client in _clients)
		{
			int entityIdForClientId = _cm.GetEntityIdForClientId(client.clientId);
			// Clients with no entity id (-1), or whose entity isn't in the world, are left out.
			// Both lists therefore grow together and always stay the same length.
			if (entityIdForClientId == -1)
			{
				continue;
			}
			EntityPlayer entityPlayer = (EntityPlayer)_world.GetEntity(entityIdForClientId);
			if (!(entityPlayer == null))
			{
				entityPlayer.pingToServer = Network.GetAveragePing(client.networkPlayer);
				entityIds.Add(entityIdForClientId);
				pings.Add(entityPlayer.pingToServer);
			}
		}
	}

	public override PackageType GetPackageType()
	{
		return PackageType.ClientInfo;
	}

	public override void Read(BinaryReader _reader)
	{
		entityIds.Clear();
		pings.Clear();
		int num = _reader.ReadUInt16();
		for (int i = 0; i < num; i++)
		{
			entityIds.Add(_reader.ReadInt32());
			pings.Add(_reader.ReadInt16());
		}
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		// The count is sent as an unsigned 16-bit value and each ping as a signed 16-bit value.
		_writer.Write((ushort)entityIds.Count);
		for (int i = 0; i < entityIds.Count; i++)
		{
			_writer.Write(entityIds[i]);
			_writer.Write((short)pings[i]);
		}
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		for (int i = 0; i < entityIds.Count; i++)
		{
			EntityPlayer entityPlayer = (EntityPlayer)_world.GetEntity(entityIds[i]);
			if (entityPlayer != null)
			{
				entityPlayer.pingToServer = pings[i];
			}
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 40;
	}
}
