using UnityEngine;

public enum EnumConnectionMode
{
    /// <summary>
    /// Undef is -1, so the first real mode starts at 0 and the modes are numbered implicitly by
    /// order.
    /// </summary>
    Undef = -1,
    Server_ConnectToMC,
    Server_PlayMode,
    Client,
    Server_EditMode
}

public enum EnumCreateMode
{
    EditExisting,
    CreateFlat,
    LoadFromHeightmap
}

/// <summary>
/// Entries are numbered by position, so inserting one shifts every later value; add new settings
/// just before Last.
/// </summary>
public enum GamePrefsEnum
{
    CreateLevelName,
    CreateLevelDim,
    OptionsMusicVolumeLevel,
    OptionsOverallAudioVolumeLevel,
    OptionsImageEffects,
    OptionsReflectiveWater,
    OptionsChunksViewDim,
    OptionsShadowDistance,
    OptionsPlayerClass,
    OptionsPlayerSkinIndex,
    OptionsAA,
    OptionsMouseSensitivity,
    OptionsInvertMouse,
    GameName,
    GameLevelName,
    GameConnectionMode,
    GameServerPort,
    GameDedicatedServer,
    GameConnectToServerIP,
    GameConnectToServerPort,
    PlayerName,
    PlayerPassword,
    PlayerAutologin,
    DebugShowEntityTasks,
    DebugMenuEnabled,
    /// <summary>
    /// Last stays the final entry, so its value equals the count of settings before it.
    /// </summary>
    Last,
}

public enum EnumGameSubState
{
    None,
    DefeatedAllZombies,
    TimeRanOut,
    MaxTicketsReached
}
public interface IDecorator
{
    void DecorateChunk(World _world, Chunk _chunk, ArrayWithOffset<byte> _decoPossible, System.Random _random);
}
