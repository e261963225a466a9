/*
 * Carries one hit on an entity to another machine. The constructor flattens a DamageSource into
 * plain fields. Write puts them on the wire after the base package data, and Read takes them back
 * in the same order. Process rebuilds an EntityDamageSource from them and applies it to the
 * target. Only the x and y of the damage hit are sent.
 */
using System;
using UnityEngine;

public class NetPackage_DamageEntity : Package
{
	public int targetEntityId;
	public int sourceEntityId;
	public string damageSourceName;
	public int strength;
	public float damageX;
	public float damageY;
	public float damageZ;
	public string damageText;
	public Vector3 hitPosition;
	public float damageHitX;
	public float damageHitY;
	public bool isHitBoxDataSet;

	public NetPackage_DamageEntity()
	{
	}

	public NetPackage_DamageEntity(int _targetEntityId, DamageSource _damageSource, int _strength)
	{
		targetEntityId = _targetEntityId;
		damageSourceName = _damageSource.GetSourceName();
		strength = _strength;
		sourceEntityId = _damageSource.GetSourceEntityId();
		damageX = _damageSource.GetDirection().x;
		damageY = _damageSource.GetDirection().y;
		damageZ = _damageSource.GetDirection().z;
		// BinaryWriter.Write(string) throws on null, so a missing damage text is sent as an empty
		// string.
		damageText = ((_damageSource.GetDamageText() != null) ? _damageSource.GetDamageText() : string.Empty);
		hitPosition = _damageSource.GetHitPosition();
		damageHitX = _damageSource.GetDamageHit().x;
		damageHitY = _damageSource.GetDamageHit().y;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.DamageEntity;
	}

	public override void Read(System.IO.BinaryReader _reader)
	{
		targetEntityId = _reader.ReadInt32();
		damageSourceName = _reader.ReadString();
		// Strength travels as 16 bits, so only -32768 to 32767 survive; 40000 comes back as
		// -25536.
		strength = _reader.ReadInt16();
		sourceEntityId = _reader.ReadInt32();
		damageX = _reader.ReadSingle();
		damageY = _reader.ReadSingle();
		damageZ = _reader.ReadSingle();
		damageText = _reader.ReadString();
		hitPosition = new Vector3(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
		damageHitX = _reader.ReadSingle();
		damageHitY = _reader.ReadSingle();
	}

	public override void Write(System.IO.BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(targetEntityId);
		_writer.Write(damageSourceName);
		_writer.Write((Int16)strength);
		_writer.Write(sourceEntityId);
		_writer.Write(damageX);
		_writer.Write(damageY);
		_writer.Write(damageZ);
		_writer.Write(damageText);
		_writer.Write(hitPosition.x);
		_writer.Write(hitPosition.y);
		_writer.Write(hitPosition.z);
		_writer.Write(damageHitX);
		_writer.Write(damageHitY);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// If the target no longer exists on this side, the package is dropped silently.
		EntityBase entity = _world.GetEntity(targetEntityId);
		if (entity != null)
		{
            // The source entity is looked up only when an id was sent; NoEntityId gives a null
            // source.
            DamageSource damageSource = new EntityDamageSource(damageSourceName, sourceEntityId != EntityBase.NoEntityId ? _world.GetEntity(sourceEntityId) : null, new Vector3(damageX, damageY, damageZ), damageText, hitPosition, new Vector2(damageHitX, damageHitY));
			entity.DamageEntity(damageSource, strength, _world.IsRemote());
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 50;
	}
}
