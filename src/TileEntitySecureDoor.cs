/*
 * Secure door tile entity that keeps the base class's lock, owner and password state and its
 * serialization unchanged, differing only in reporting TileEntityType.SecureDoor.
 */
using System.IO;

public class TileEntitySecureDoor : TileEntitySecureDoorBase
{
    public TileEntitySecureDoor(Chunk _chunk)
      : base(_chunk)
    {
    }

    public override void read(BinaryReader _br, bool _bNetworkRead)
    {
        base.read(_br, _bNetworkRead);
    }

    public override void write(BinaryWriter stream, bool _bNetwork)
    {
        base.write(stream, _bNetwork);
    }

    public override TileEntityType GetTileEntityType()
    {
        return TileEntityType.SecureDoor;
    }
}
