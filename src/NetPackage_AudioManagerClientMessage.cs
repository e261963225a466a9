/*
 * Carries a request to play a named sound clip on an entity between peers. Write emits the type
 * byte through Package.Write, then player id, entity id, clip name and play mode. Read takes the
 * same fields in that order, after the receiver has already consumed the type byte with
 * ReadPackageType. Process finds the entity and plays the clip through the server audio if there
 * is one, otherwise locally on the client.
 */
using System.IO;

public class NetPackage_AudioManagerClientMessage : Package
{
  public int playerId;
  public int entityId;
  public string clipName;
  public EnumSoundPlayMode playMode;

  public NetPackage_AudioManagerClientMessage()
  {
  }

  public NetPackage_AudioManagerClientMessage(
    int playerId,
    int entityId,
    string clipName,
    EnumSoundPlayMode playMode)
  {
    this.playerId = playerId;
    this.entityId = entityId;
    this.clipName = clipName;
    this.playMode = playMode;
  }

  public override PackageType GetPackageType()
  {
    return PackageType.AudioManagerClientMessage;
  }

	public override void Read(BinaryReader _reader)
	{
		this.playerId = _reader.ReadInt32();
		this.entityId = _reader.ReadInt32();
		this.clipName = _reader.ReadString();
		this.playMode = (EnumSoundPlayMode)_reader.ReadByte();
		// Write sends a null name as an empty string, so this turns an empty name back into null
		// and a null clip survives the round trip.
		if (this.clipName.IsEmpty())
			this.clipName = null;
	}

  public override void Write(BinaryWriter _writer)
  {
    base.Write(_writer);
    _writer.Write(this.playerId);
    _writer.Write(this.entityId);
    _writer.Write(this.clipName != null ? this.clipName : string.Empty);
    // The mode goes out as a single byte, so only values 0 to 255 read back unchanged.
    _writer.Write((byte) this.playMode);
  }

  public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
  {
    if (_world == null)
      return;
    if (_world.audioManager == null)
      return;
    EntityBase entity = _world.GetEntity(this.entityId);
    if (entity != null)
    {
      if (_world.audioManager.ServerAudio != null)
        _world.audioManager.ServerAudio.PlaySoundFromPlayer(this.playerId, entity, this.clipName, this.playMode);
      else if (_world.audioManager.ClientAudio != null)
        _world.audioManager.PlayLocalSound(entity, this.clipName, this.playMode);
    }
  }

  public override int GetEstimatedPackageSize()
  {
    return 10;
  }
}
