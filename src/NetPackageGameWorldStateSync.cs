/*
 * Carries a game world state over the network: the sender writes it after the base package data,
 * and the receiver reads it back and applies it to its world in Process.
 */
using System.IO;

public class NetPackageGameWorldStateSync : Package
{
    private GameWorldState state;

    public NetPackageGameWorldStateSync()
    {
    }

    public NetPackageGameWorldStateSync(GameWorldState _state)
    {
        state = _state;
    }

    public override PackageType GetPackageType()
    {
        return PackageType.GameWorldStateSync;
    }

    public override void Read(BinaryReader _reader)
    {
        // Starts from GameWorldState.None, and the state then fills itself from the stream.
        state = GameWorldState.None;
        state.Read(_reader);
    }

    public override void Write(BinaryWriter _writer)
    {
        base.Write(_writer);
        state.Write(_writer);
    }

    public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        // With no world, the received state is dropped.
        if (_world == null)
        {
            return;
        }
        _world.SetGameWorldState(state);
    }

    public override int GetEstimatedPackageSize()
    {
        return 8;
    }
}
