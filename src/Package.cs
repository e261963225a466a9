/*
 * Base for every network message, plus the table that maps a type byte to the class that decodes
 * it. A sender calls Write, which puts the type byte first and lets the subclass append its
 * fields. A receiver calls ReadPackageType for that byte, then CreatePackage to make an empty
 * instance, then Read for the rest, and finally Process against the world. SetSenderId and
 * SetChannel stamp routing data on an instance before it is handled.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A message between server and clients: its type byte, its data, and what it does where it
/// arrives (Process). The registry makes the class of each type.
/// </summary>
public abstract class Package
{
  /// <summary>
  /// The id of the connection the package came in on; -1 (EntityBase.NoEntityId) for one made
  /// here. A connection sends no package back to where it came from.
  /// </summary>
  public int senderId = EntityBase.NoEntityId;

  /// <summary>
  /// Filled once by the static constructor and only read after that. Every PackageType that can
  /// arrive must have an entry here, or CreatePackage fails for it.
  /// </summary>
  protected static Dictionary<PackageType, Type> m_PackageTypeToClass = new Dictionary<PackageType, Type>();
  protected int channel;

	/// <summary>
	/// Runs once, before the first use of Package. Dictionary.Add throws on a repeated key, so
	/// listing one PackageType twice makes the type initializer fail, and every later use of
	/// Package fails with it.
	/// </summary>
	static Package()
    {
      Package.m_PackageTypeToClass.Add(PackageType.EntityPosAndRot, typeof (NetPackage_EntityPosAndRot));
      Package.m_PackageTypeToClass.Add(PackageType.EntityRelPosAndRot, typeof (NetPackage_EntityRelPosAndRot));
      Package.m_PackageTypeToClass.Add(PackageType.EntityVelocity, typeof (NetPackage_EntityVelocity));
      Package.m_PackageTypeToClass.Add(PackageType.EntityRotation, typeof (NetPackage_EntityRotation));
      Package.m_PackageTypeToClass.Add(PackageType.EntityTeleport, typeof (NetPackage_EntityTeleport));
      Package.m_PackageTypeToClass.Add(PackageType.Chunk, typeof (NetPackage_Chunk));
      Package.m_PackageTypeToClass.Add(PackageType.PlayerStats, typeof (NetPackage_PlayerStats));
      Package.m_PackageTypeToClass.Add(PackageType.SimpleRPC, typeof (NetPackage_SimpleRPC));
      Package.m_PackageTypeToClass.Add(PackageType.RequestToEnterGame, typeof (NetPackage_RequestToEnterGame));
      Package.m_PackageTypeToClass.Add(PackageType.RequestToSpawnPlayer, typeof (NetPackage_RequestToSpawnPlayer));
      Package.m_PackageTypeToClass.Add(PackageType.ChunkRemove, typeof (NetPackage_ChunkRemove));
      Package.m_PackageTypeToClass.Add(PackageType.EntityRemove, typeof (NetPackage_EntityRemove));
      Package.m_PackageTypeToClass.Add(PackageType.EntitySpawn, typeof (NetPackage_EntitySpawn));
      Package.m_PackageTypeToClass.Add(PackageType.PlayerId, typeof (NetPackage_PlayerId));
      Package.m_PackageTypeToClass.Add(PackageType.AudioManagerClientMessage, typeof (NetPackage_AudioManagerClientMessage));
      Package.m_PackageTypeToClass.Add(PackageType.DamageEntity, typeof (NetPackage_DamageEntity));
      Package.m_PackageTypeToClass.Add(PackageType.AddScore, typeof (NetPackage_AddScore));
      Package.m_PackageTypeToClass.Add(PackageType.SetBlock, typeof (NetPackage_SetBlock));
      Package.m_PackageTypeToClass.Add(PackageType.PlayerDenied, typeof (NetPackage_PlayerDenied));
      Package.m_PackageTypeToClass.Add(PackageType.PlayerData, typeof (NetPackage_PlayerData));
      Package.m_PackageTypeToClass.Add(PackageType.EntityLookAt, typeof (NetPackage_EntityLookAt));
      Package.m_PackageTypeToClass.Add(PackageType.WorldSpawnPoints, typeof (NetPackage_WorldSpawnPoints));
      Package.m_PackageTypeToClass.Add(PackageType.GameStats, typeof (NetPackage_GameStats));
      Package.m_PackageTypeToClass.Add(PackageType.RecipesList, typeof (NetPackage_RecipesList));
      Package.m_PackageTypeToClass.Add(PackageType.WorldInfo, typeof (NetPackage_WorldInfo));
      Package.m_PackageTypeToClass.Add(PackageType.ClientInfo, typeof (NetPackage_ClientInfo));
      Package.m_PackageTypeToClass.Add(PackageType.TileEntityUpdate, typeof (NetPackage_TileEntityUpdate));
      Package.m_PackageTypeToClass.Add(PackageType.PlayerStealthState, typeof (NetPackage_PlayerStealthState));
      Package.m_PackageTypeToClass.Add(PackageType.PlayerHordeEvent, typeof (NetPackage_PlayerHordeEvent));
      Package.m_PackageTypeToClass.Add(PackageType.ChunkClusterInfo, typeof (NetPackage_ChunkClusterInfo));
      Package.m_PackageTypeToClass.Add(PackageType.EmitSmell, typeof (NetPackage_EmitSmell));
      Package.m_PackageTypeToClass.Add(PackageType.PersistentPlayerData, typeof (NetPackage_PersistentPlayerData));
      Package.m_PackageTypeToClass.Add(PackageType.TEUnlockServer, typeof (NetPackage_TEUnlockServer));
      Package.m_PackageTypeToClass.Add(PackageType.ItemActionEffects, typeof (NetPackage_ItemActionEffects));
      Package.m_PackageTypeToClass.Add(PackageType.ConfigFile, typeof (NetPackage_ConfigFile));
      Package.m_PackageTypeToClass.Add(PackageType.MapChunks, typeof (NetPackage_MapChunks));
      Package.m_PackageTypeToClass.Add(PackageType.ParticleEffect, typeof (NetPackage_ParticleEffect));
      Package.m_PackageTypeToClass.Add(PackageType.ItemInstance, typeof (NetPackage_ItemInstance));
      Package.m_PackageTypeToClass.Add(PackageType.SkyManager, typeof (PackageSkyManager));
      Package.m_PackageTypeToClass.Add(PackageType.GameWorldStateSync, typeof (NetPackageGameWorldStateSync));
    }

  /// <summary>
  /// Looks up the class for the type and builds it through its parameterless constructor, so every
  /// registered class needs one, as NetPackage_AudioManagerClientMessage has. The new instance
  /// keeps default fields until Read fills them. A type with no entry throws KeyNotFoundException.
  /// </summary>
  public static Package CreatePackage(PackageType _type)
  {
    return (Package) Activator.CreateInstance(Package.m_PackageTypeToClass[_type]);
  }

  /// <summary>
  /// The returned value is both the first byte that Write emits and the key the receiver uses in
  /// the table. It must therefore match the entry that maps back to this same class.
  /// </summary>
  public abstract PackageType GetPackageType();

  /// <summary>
  /// Stamps the id of the connection the package came in on.
  /// </summary>
  public void SetSenderId(int _id)
  {
    this.senderId = _id;
  }

  public virtual void SetChannel(int _channel)
  {
    this.channel = _channel;
  }

  /// <summary>
  /// Reads only the leading byte and leaves the reader at the first field, ready for the Read of
  /// the instance that CreatePackage makes.
  /// </summary>
  public static PackageType ReadPackageType(BinaryReader _reader)
  {
    return (PackageType) _reader.ReadByte();
  }

  /// <summary>
  /// Overrides must call this first so the type byte comes before their fields, as ReadPackageType
  /// expects.
  /// </summary>
  public virtual void Write(BinaryWriter _writer)
  {
    _writer.Write((byte) this.GetPackageType());
  }

	/// <summary>
	/// Starts right after the type byte and must read the fields in exactly the order the matching
	/// Write wrote them.
	/// </summary>
	public abstract void Read(BinaryReader _reader);

  public abstract void Process(World _world, INetConnectionCallbacks _netConnectionCallback);

  /// <summary>
  /// Returns Both by default; subclasses override it to limit which way the package may travel.
  /// </summary>
  public virtual NetPackageSendDirection GetPackageDirection()
  {
    return NetPackageSendDirection.Both;
  }

  public virtual string GetFriendlyName()
  {
    // The enum name is appended, so PackageType.Chunk gives "NetPackage_Chunk".
    return "NetPackage_" + this.GetPackageType();
  }

  public abstract int GetEstimatedPackageSize();
}
