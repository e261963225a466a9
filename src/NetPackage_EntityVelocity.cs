/*
 * Carries an entity id and its three motion components; Process sets that motion on the entity on
 * the receiving side.
 */
using System.IO;

/// <summary>
/// Server to client: an entity's motion, which the entity tracker sends when it changed.
/// </summary>
public class NetPackage_EntityVelocity : Package
{
	private int entityId;

	private float motionX;

	private float motionY;

	private float motionZ;

	public NetPackage_EntityVelocity()
	{
	}

	public NetPackage_EntityVelocity(int _entityId, float _motionX, float _motionY, float _motionZ)
	{
		entityId = _entityId;
		motionX = _motionX;
		motionY = _motionY;
		motionZ = _motionZ;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityVelocity;
	}

	public override void Read(BinaryReader _reader)
	{
		entityId = _reader.ReadInt32();
		motionX = _reader.ReadSingle();
		// Read must take the fields in Write's order: an int, then three floats, 16 bytes after
		// the base data.
		motionY = _reader.ReadSingle();
		motionZ = _reader.ReadSingle();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(entityId);
		_writer.Write(motionX);
		_writer.Write(motionY);
		_writer.Write(motionZ);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		EntityBase entity = _world.GetEntity(entityId);
		// Motion for an entity that this side no longer has is dropped.
		if (entity != null)
		{
			entity.SetMotion(motionX, motionY, motionZ);
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 17;
	}
}
