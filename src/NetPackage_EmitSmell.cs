/*
 * Carries an entity id and a smell name over the network. When processed, it has the world's AI
 * director emit that smell at the entity's current position.
 */
using System.IO;
using UnityEngine;

public class NetPackage_EmitSmell : Package
{
	public int entityId;

	public string smellName;

	public NetPackage_EmitSmell()
	{
	}

	public NetPackage_EmitSmell(int entityId, string smellName)
	{
		this.entityId = entityId;
		this.smellName = smellName;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EmitSmell;
	}

	public override void Read(System.IO.BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.smellName = _reader.ReadString();
		// A null name is written as an empty string and read back as null, so Process skips it.
		if (this.smellName.IsEmpty())
		{
			this.smellName = null;
		}
	}

	public override void Write(System.IO.BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		_writer.Write(this.smellName ?? string.Empty);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		if (_world.aiDirector != null)
		{
			EntityBase entity = _world.GetEntity(this.entityId);
			// Does nothing when the world has no AI director, the id matches no entity, or the
			// name is null.
			if (entity != null && this.smellName != null)
			{
				_world.aiDirector.EmitSmell(entity, entity.GetPosition(), this.smellName);
			}
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 10;
	}
}
