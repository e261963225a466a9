/*
 * Holds the server-side sync state of one entity and the players that currently see it. Once the
 * entity has moved more than 4 units, Tick rechecks which players are in range. Every
 * UpdateFrequency ticks, or when velocity changed, it compares quantised position and angles with
 * the last values sent and queues teleport, relative move, rotation, velocity and stats packages
 * to viewers. Positions are kept in 1/32 units and angles in 256 steps per turn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The object that determines how entities (and players) are synced
/// This handles syncing positions from the server and client updates
/// </summary>
public class EntityTrackerEntry
{
	/// <summary>
	/// the tracked entity.
	/// </summary>
	public EntityBase TrackedEntity;
	
	/// <summary>
	/// How close the player needs to be to see the entity
	/// I.E. how many blocks away to spawn the entity on the client
	/// Bigger entities will probably have a bigger distance
	/// </summary>
	public int TrackingRange;
	
	public int UpdateFrequency;
	/// <summary>
	/// In 1/32 world units: a PosX of 2.5 is stored as 80.
	/// </summary>
	public int LastSentX;
	public int LastSentY;
	public int LastSentZ;
	/// <summary>
	/// In 256ths of a full turn: 90 degrees is stored as 64.
	/// </summary>
	public int LastSentYaw;
	public int LastSentPitch;
	private int lastSentBodyYaw;
	public double LastMotionX;
	public double LastMotionY;
	public double LastMotionZ;

	/// <summary>
	/// the amount of ticks since the last update (the check to see if we need to even bother)
	/// </summary>
	public int UpdateCounter;
	private double lastCheckedX;
	private double lastCheckedY;
	private double lastCheckedZ;
	/// <summary>
	/// used to tell if it has been moved (which it performs an update only if it has moved)
	/// </summary>
	private bool positionChecked;
	/// <summary>
	/// whether velocity updates are sent to the viewers
	/// </summary>
	private bool sendVelocity;
	public bool PositionChanged;
	public HashSet<EntityPlayer> Viewers;
	/// <summary>
	/// The constructor resets this to 0, so the first forced teleport comes once it exceeds 400.
	/// </summary>
	private int forceTeleportCounter = 380;

	/// <summary>
	/// Constructor for TrackerEntry
	/// </summary>>
	public EntityTrackerEntry(EntityBase _entity, int _trackingRange, int _updateFrequency, bool _sendVelocity)
	{
		UpdateCounter = 0;
		positionChecked = false;
		forceTeleportCounter = 0;
		PositionChanged = false;
		Viewers = new HashSet<EntityPlayer>();
		TrackedEntity = _entity;
		TrackingRange = _trackingRange;
		UpdateFrequency = _updateFrequency;						//sets how often to send updates..
		sendVelocity = _sendVelocity;
		LastSentX = MathUtil.FloorToInt(_entity.PosX * 32.0);
		LastSentY = MathUtil.FloorToInt(_entity.PosY * 32.0);
		LastSentZ = MathUtil.FloorToInt(_entity.PosZ * 32.0);
		LastSentYaw = MathUtil.FloorToInt(_entity.RotationYaw * 256.0F / 360.0F);
		LastSentPitch = MathUtil.FloorToInt(_entity.RotationPitch * 256.0F / 360.0F);
		lastSentBodyYaw = MathUtil.FloorToInt(_entity.GetMovementSpeed() * 256.0F / 360.0F);
	}
	/// <summary>
	/// Equality and hash use only the entity id, so a set of entries holds at most one per entity.
	/// </summary>
	public override bool Equals(System.Object _other)
	{
		if(_other is EntityTrackerEntry)
		{
			return ((EntityTrackerEntry)_other).TrackedEntity.EntityId == TrackedEntity.EntityId;
		}
		return false;
	}
	
	public override int GetHashCode()
	{
		return TrackedEntity.EntityId;
	}

	/// <summary>
	/// Update the tracked Entity's pos and motion and send the pose back to the client
	/// </summary>
	public void Tick(Dictionary<int, EntityPlayer> _playerList)
	{
		PositionChanged = false;
		// The first tick always passes because positionChecked starts false. After that, a squared
		// distance over 16 means the entity moved more than 4 units from the last checked point.
		if (!positionChecked || TrackedEntity.DistanceSqrTo((float)lastCheckedX, (float)lastCheckedY, (float)lastCheckedZ) > 16D)
		{
			lastCheckedX = TrackedEntity.PosX;
			lastCheckedY = TrackedEntity.PosY;
			lastCheckedZ = TrackedEntity.PosZ;
			positionChecked = true;
			PositionChanged = true;
			UpdateAllViewers(_playerList);
		}
		
		forceTeleportCounter++;
		
		// The increment is postfix, so with UpdateFrequency 3 sends happen when the counter was 0,
		// 3, 6 and so on. A velocity change forces a send in between.
		if (UpdateCounter++ % UpdateFrequency == 0 || TrackedEntity.VelocityChanged)
		{
			int x = MathUtil.FloorToInt(TrackedEntity.PosX * 32.0);
			int y = MathUtil.FloorToInt(TrackedEntity.PosY * 32.0);
			int z = MathUtil.FloorToInt(TrackedEntity.PosZ * 32.0);
			int yaw = MathUtil.FloorToInt(TrackedEntity.RotationYaw * 256.0F / 360.0F);
			int pitch = MathUtil.FloorToInt(TrackedEntity.RotationPitch * 256.0F / 360.0F);
			int dx = x - LastSentX;
			int dy = y - LastSentY;
			int dz = z - LastSentZ;
			Package package = null;
			// A change of 2 units is 1/16 of a world unit; smaller moves are not sent yet.
			bool moved = (Mathf.Abs(dx) >= 2) || (Mathf.Abs(dy) >= 2) || (Mathf.Abs(dz) >= 2);
			// 4 steps is 5.625 degrees.
			bool rotated = (Mathf.Abs(yaw - LastSentYaw) >= 4) || (Mathf.Abs(pitch - LastSentPitch) >= 4);
			
			// A delta outside the signed byte range -128..127, such as dx = 128 (4 world units),
			// or a counter over 400 sends a full teleport and restarts the counter.
			if (dx < -128 || dx >= 128 || dy < -128 || dy >= 128 || dz < -128 || dz >= 128 || forceTeleportCounter > 400)
			{
				forceTeleportCounter = 0;
				package = new NetPackage_EntityTeleport(TrackedEntity);
			}
            else if (moved && rotated)
            {
                package = new NetPackage_EntityRelPosAndRot(TrackedEntity.EntityId, new Vector3i(dx, dy, dz), new Vector3i(pitch, yaw, 0), TrackedEntity.OnGround);
            }
            else if (moved)
            {
                package = new NetPackage_EntityRelPosAndRot(TrackedEntity.EntityId, new Vector3i(dx, dy, dz), new Vector3i(pitch, yaw, 0), TrackedEntity.OnGround);
            }
            else if (rotated)
            {
                package = new NetPackage_EntityRotation(TrackedEntity.EntityId, new Vector3i(pitch, yaw, 0));
            }

			if (sendVelocity)
			{
				double motionDX = TrackedEntity.MotionX - LastMotionX;
				double motionDY = TrackedEntity.MotionY - LastMotionY;
				double motionDZ = TrackedEntity.MotionZ - LastMotionZ;
				double minChange = 0.02D;
				double changeSqr = motionDX * motionDX + motionDY * motionDY + motionDZ * motionDZ;
				
				// Velocity is sent when it changed by more than 0.02 in length, or when it has
				// just become exactly zero. For example, going from (0.01, 0, 0) to zero gives
				// changeSqr 0.0001, below 0.0004, but the second test still sends it so the stop
				// is not lost.
				if (changeSqr > minChange * minChange || (changeSqr > 0.0D && TrackedEntity.MotionX == 0.0D && TrackedEntity.MotionY == 0.0D && TrackedEntity.MotionZ == 0.0D))
				{
					LastMotionX = TrackedEntity.MotionX;
					LastMotionY = TrackedEntity.MotionY;
					LastMotionZ = TrackedEntity.MotionZ;
					SendToViewers(new NetPackage_EntityVelocity(TrackedEntity.EntityId, (float)LastMotionX, (float)LastMotionY, (float)LastMotionZ), -1);
				}
			}

			if (package != null)
			{
				SendToViewers(package, -1);
			}

			//player server-client dirty
			if(TrackedEntity is LivingEntity && ((LivingEntity)TrackedEntity).bPlayerStatsChanged)
			{	
				Package playerStats = new NetPackage_PlayerStats((LivingEntity)TrackedEntity);
				// Stamping the tracked entity's id as sender makes NetConnection's writer skip
				// this package on that entity's own connection.
				playerStats.senderId = TrackedEntity.EntityId;
				SendToViewers(playerStats, -1);

				((LivingEntity)TrackedEntity).bPlayerStatsChanged = false;
			}
			
			int bodyYaw = MathUtil.FloorToInt(TrackedEntity.GetMovementSpeed() * 256.0F / 360.0F);
			
			if (Mathf.Abs(bodyYaw - lastSentBodyYaw) >= 4)
			{
				lastSentBodyYaw = bodyYaw;
			}

			// LastSent values advance only once a change passes its threshold, so small moves and
			// turns add up across ticks instead of being dropped.
			if (moved)
			{
				LastSentX = x;
				LastSentY = y;
				LastSentZ = z;
			}
			
			if (rotated)
			{
				LastSentYaw = yaw;
				LastSentPitch = pitch;
			}
		}

		// Cleared every tick, so one velocity change forces at most one extra send.
		TrackedEntity.VelocityChanged = false;
		
		if (TrackedEntity.BeenAttacked)
		{
			TrackedEntity.BeenAttacked = false;
		}
	}
	
	/// <summary>
	/// Sends packet to every client
	/// </summary>
	public void SendToViewers(Package _packet, int _excludePlayer)
	{
		foreach(EntityPlayer player in Viewers)
		{
			// Viewers whose EntityId equals _excludePlayer are skipped; callers in this class pass
			// -1 to reach all.
			if(player.EntityId != _excludePlayer)
				player.netConnection.AddToSendQueue(_packet);
		}
	}
	
	/// <summary>
	/// Sends packet only to all clients that track this entity and the entity (if it's a player).
	/// </summary>
	public void SendToViewersAndSelf(Package _packet, int _excludePlayer)
	{
		SendToViewers(_packet,_excludePlayer);

		// The local player of a hosted game has no connection.
		if (TrackedEntity is EntityPlayer && ((EntityPlayer)TrackedEntity).netConnection != null)
		{
			((EntityPlayer)TrackedEntity).netConnection.AddToSendQueue(_packet);
		}
	}
	
	public void NotifyDestroyed()
	{
		SendToViewers(new NetPackage_EntityRemove(TrackedEntity.EntityId), -1);
	}
	
	public void RemoveViewer(EntityPlayer _entity)
	{
		// Removes the viewer without sending anything to the player, unlike DespawnFor.
		if (Viewers.Contains(_entity))
		{
			Viewers.Remove(_entity);
		}
	}
	
	public void UpdateViewer(EntityPlayer _entityPlayer)
	{
		// do not track yourself...stupid! The local player of a hosted game sees the world itself.
		if (_entityPlayer == TrackedEntity || _entityPlayer.netConnection == null)
		{
			return;
		}
		
		// LastSentX / 32 is integer division, so the centre is truncated toward zero: LastSentX
		// -40 gives -1, not -2. Only X and Z are checked, as a square of side 2 * TrackingRange;
		// height is ignored.
		double dx = _entityPlayer.PosX - (double)(LastSentX / 32);
		double dz = _entityPlayer.PosZ - (double)(LastSentZ / 32);
		
		if (dx >= -TrackingRange && dx <= TrackingRange && dz >= -TrackingRange && dz <= TrackingRange)
		{
			// Spawn, stats and velocity go out only when a player first enters range; staying in
			// range sends nothing here.
			if (!Viewers.Contains(_entityPlayer))
			{
				Viewers.Add(_entityPlayer);
				_entityPlayer.netConnection.AddToSendQueue(CreateSpawnPacket());
				
				if (TrackedEntity is LivingEntity)
				{
					_entityPlayer.netConnection.AddToSendQueue(new NetPackage_PlayerStats((LivingEntity)TrackedEntity));
				}
				
				//if we are sending the velocity too, send it...
				if (sendVelocity)
				{
					_entityPlayer.netConnection.AddToSendQueue(new NetPackage_EntityVelocity(TrackedEntity.EntityId, TrackedEntity.MotionX, TrackedEntity.MotionY, TrackedEntity.MotionZ));
				}
			} //if its not in list, add it
			
		}
		else if (Viewers.Contains(_entityPlayer))
		{
			// Leaving range removes the player and tells its client to remove the entity.
			Viewers.Remove(_entityPlayer);
			_entityPlayer.netConnection.AddToSendQueue(new NetPackage_EntityRemove(TrackedEntity.EntityId));
		}
	}
	
	public void UpdateAllViewers(Dictionary<int, EntityPlayer> _list)
	{
		foreach(EntityPlayer player in _list.Values)
		{
			UpdateViewer(player);
		}
	}
	
	private Package CreateSpawnPacket()
	{
		return new NetPackage_EntitySpawn(new EntityCreationData(TrackedEntity));
	}
	
	public void DespawnFor(EntityPlayer _player)
	{
		// remove player from tracker if still in list
		if (Viewers.Contains(_player))
		{
			Viewers.Remove(_player);
			_player.netConnection.AddToSendQueue(new NetPackage_EntityRemove(TrackedEntity.EntityId));
		}
	}
}
