/// <summary>
/// Reuses the absolute position package's fields and wire format but applies them as a jump.
/// Besides the network position and rotation, it sets the entity's position, rotation and last-tick
/// position directly, and it logs when the entity id isn't found. It passes 0 as the last network
/// argument where the plain update passes 3.
/// </summary>
public class NetPackage_EntityTeleport : NetPackage_EntityPosAndRot
{
	public NetPackage_EntityTeleport()
	{
	}

	public NetPackage_EntityTeleport(EntityBase _entity)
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
		EntityBase entity = _world.GetEntity(entityId);
		if (entity != null)
		{
			entity.serverPos = NetPositionUtils.ToServerPos(pos);
			entity.SetPosAndRotFromNetwork(pos.x, pos.y, pos.z, rot.y, rot.x, 0);
			entity.setPosition(pos.x, pos.y, pos.z);
			entity.setRotation(rot.y, rot.x);
			entity.SetLastTickPos(pos);
			entity.OnGround = onGround;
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
