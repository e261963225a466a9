public class NetPackage_EntityTeleport : NetPackage_EntityPosAndRot
{
	public NetPackage_EntityTeleport()
	{
	}

	public NetPackage_EntityTeleport(Entity _entity)
		: base(_entity)
	{
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityTeleport;
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		Entity entity = _world.GetEntity(entityId);
		if (entity != null)
		{
			entity.serverPos = NetPositionUtils.ToServerPos(pos);
			entity.RotateTo(pos, rot, 0);
			entity.SetPosition(pos);
			entity.SetRotation(rot);
			entity.SetLastTickPos(pos);
			entity.onGround = onGround;
		}
		else
		{
			Log.Out("Discarding " + base.GetType().Name + " for entity Id=" + entityId);
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 20;
	}
}
