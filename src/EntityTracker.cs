/*
 * Keeps one EntityTrackerEntry per tracked entity and decides which players receive each entity's
 * updates. Settings come from the first matching type in a fixed table. Each entry is stored both
 * in a set for iteration and in an id map for lookup, and the two must change together. Each tick,
 * UpdateTrackers lets every entry send its changes, then rechecks visibility for players that
 * moved far enough.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// class that manages keeping track of entities and syncing that info to the client.
/// </summary>
public class EntityTracker
{
	public const int DefaultUpdateFrequency = 3;

	/// <summary>
	/// all tracker entries.
	/// </summary>
	private HashSet<EntityTrackerEntry> trackedEntries;
	
	/// <summary>
	/// Order matters: the first type the entity's type is assignable to wins, so a subtype must
	/// come before its base. EntityPlayer's range of Int32.MaxValue keeps players in range at any
	/// distance.
	/// </summary>
	private List<TrackingInfo> trackingInfos = new List<TrackingInfo>()
	{
		new TrackingInfo(typeof(EntityPlayer),		System.Int32.MaxValue, DefaultUpdateFrequency, true),
		new TrackingInfo(typeof(EntityHumanoid),	80, DefaultUpdateFrequency, true),
		new TrackingInfo(typeof(EntityItem),			64, DefaultUpdateFrequency, true),
		new TrackingInfo(typeof(EntityFallingBlock),	64, DefaultUpdateFrequency, true),
		new TrackingInfo(typeof(EntityStag),	80, DefaultUpdateFrequency, true),	
	};
	
	/// <summary>
	/// entityId -> EntityTrackerEntry
	/// </summary>
	IntObjectMap entriesById = new IntObjectMap();
	
	int updateFrequency;
	World world;

	public EntityTracker(World _world, int _updateFrequency)
	{
		trackedEntries = new HashSet<EntityTrackerEntry>();
		world = _world;
		updateFrequency = _updateFrequency;
	}
	
	public void TrackEntity(EntityBase _entity)
	{	
		// sets the viewDistanceMax, and how often to send updates
		foreach(TrackingInfo info in trackingInfos)
		{
			if(info.eType.IsAssignableFrom(_entity.GetType()))
			{
				TrackEntity(_entity, info.distance, info.update, info.motion);
				// An entity matching no entry in the table is not tracked at all.
				break;
			}
		} //for entityTrackPairs

			// A newly tracked player is offered to every existing entry as a viewer, so it
			// receives spawn packets for everything already in range.
			if(_entity is EntityPlayer)
			{
				EntityPlayer entityPlayer = (EntityPlayer)_entity;
				foreach (EntityTrackerEntry entitytrackerentry in trackedEntries)
				{
					if (entitytrackerentry.TrackedEntity != entityPlayer)
					{
						entitytrackerentry.UpdateViewer(entityPlayer);
					}
				}
			}
	}
	
	public void TrackEntity(EntityBase _entity, int _trackingRange, int _updateFrequency)
	{
		TrackEntity(_entity, _trackingRange, _updateFrequency, false);
	}

	
	public void TrackEntity(EntityBase _entity, int _trackingRange, int _updateFrequency, bool _sendVelocity)
	{
		// do not add the same entity twice
		if (entriesById.ContainsKey(_entity.EntityId))
		{
			// A duplicate id is only logged; the existing entry and its viewers are kept.
			Debug.LogError("Duplicate entity!");
		}
		else
		{
			EntityTrackerEntry entitytrackerentry = new EntityTrackerEntry(_entity, _trackingRange, _updateFrequency, _sendVelocity);
			trackedEntries.Add(entitytrackerentry);
			entriesById.Put(_entity.EntityId, entitytrackerentry);
			entitytrackerentry.UpdateAllViewers(world.Players);
		}
	}
	
	public void UntrackEntity(EntityBase _entity)
	{
		if (_entity is EntityPlayer)
		{
			// A leaving player is dropped from every viewer set first, without remove packets
			// being sent to it.
			EntityPlayer player = (EntityPlayer) _entity;

			foreach (EntityTrackerEntry entitytrackerentry in trackedEntries)
			{
				entitytrackerentry.RemoveViewer(player);
			}
		}

		EntityTrackerEntry entry = (EntityTrackerEntry)entriesById.Remove(_entity.EntityId);
		
		// Entities never tracked give null and are ignored; otherwise viewers are told to remove
		// the entity.
		if (entry != null)
		{
			trackedEntries.Remove(entry);
			entry.NotifyDestroyed();
		}
	}

	public void UpdateTrackers()
	{
		// Every entry ticks first. Then each player whose entry reported PositionChanged (moved
		// more than 4 units) is rechecked against every other entry.
		List<EntityPlayer> movedPlayers = new List<EntityPlayer>();

		foreach (EntityTrackerEntry entitytrackerentry in trackedEntries)
		{
			entitytrackerentry.Tick(world.Players);
			
			if (entitytrackerentry.PositionChanged && entitytrackerentry.TrackedEntity is EntityPlayer)
			{
				movedPlayers.Add((EntityPlayer)entitytrackerentry.TrackedEntity);
			}
		}
		
		for (int j = 0; j < movedPlayers.Count; j++)
		{
			EntityPlayer entityplayer = movedPlayers[j];
			
			foreach (EntityTrackerEntry entitytrackerentry in trackedEntries)
			{
				if (entitytrackerentry.TrackedEntity != entityplayer)
				{
					entitytrackerentry.UpdateViewer(entityplayer);
				}
			}
		}
	}

	public void SendToTrackers(int _entityId, int _excludePlayer, Package _package)
	{
		// _excludePlayer is an entity id; entries skip the viewer with that id.
		EntityTrackerEntry etEntry = (EntityTrackerEntry)entriesById.Lookup(_entityId);

		if (etEntry != null)
		{
			etEntry.SendToViewers(_package, _excludePlayer);
		}
	}
	
	public void SendToTrackersAndSelf(int _entityId, int _excludePlayer, Package _package)
	{
		EntityTrackerEntry entitytrackerentry = (EntityTrackerEntry)entriesById.Lookup(_entityId);
		
		if (entitytrackerentry != null)
		{
			entitytrackerentry.SendToViewersAndSelf(_package, _excludePlayer);
		}
	}
	
	public void RemoveTrackedPlayer(EntityPlayer _player)
	{
		// removes all player references for the tracker entry
		foreach (EntityTrackerEntry entitytrackerentry in trackedEntries)
		{
			// Unlike UntrackEntity, this sends the player a remove packet for every entity it was
			// viewing.
			entitytrackerentry.DespawnFor(_player);
		}
	}

	private struct TrackingInfo
	{
		public System.Type eType;
		public int distance;
		public int update;
		public bool motion;

		public TrackingInfo(System.Type _eType, int _distance, int _update, bool _motion)
		{
			eType = _eType;
			distance = _distance;
			update = _update;
			motion = _motion;
		}
	}
}
