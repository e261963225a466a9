/*
 * Moves one particle effect plus the id of the entity that caused it. Process routes it to the
 * game manager's server spawn on a non-remote world and to its client spawn otherwise.
 */
using System.IO;

public class NetPackage_ParticleEffect : Package
{
	public NetPackage_ParticleEffect()
	{
	}

	public NetPackage_ParticleEffect(ParticleEffect _pe, int _entityThatCausedIt)
	{
		this.particleEffect = _pe;
		this.entityThatCausedIt = _entityThatCausedIt;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.ParticleEffect;
	}

	public override void Read(BinaryReader _br)
	{
		// A fresh effect reads its own fields first and the entity id follows, matching the order
		// Write uses.
		this.particleEffect = new ParticleEffect();
		this.particleEffect.Read(_br);
		this.entityThatCausedIt = _br.ReadInt32();
	}

	public override void Write(BinaryWriter _bw)
	{
		base.Write(_bw);
		this.particleEffect.Write(_bw);
		_bw.Write(this.entityThatCausedIt);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		if (!_world.IsRemote())
		{
			_world.GetGameManager().SpawnParticleEffectServer(this.particleEffect, this.entityThatCausedIt);
			return;
		}
		_world.GetGameManager().SpawnParticleEffectClient(this.particleEffect, this.entityThatCausedIt);
	}

	public override int GetEstimatedPackageSize()
	{
		// A fixed estimate that does not depend on the effect's contents.
		return 20;
	}

	private ParticleEffect particleEffect;

	private int entityThatCausedIt;
}
