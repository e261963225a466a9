/// <summary>
/// Byte-sized minimap item kinds, with None at 255, and spawn-choice options numbered 0–3.
/// </summary>
public enum MinimapItemTyp : byte
{
    Player = 0,
    Friend = 1,
    Enemy = 2,
    TeamArea = 3,
    TeamDoor = 4,
    SpawnPoint = 5,
    Flag = 6,
    None = 255,
}

public enum SpawnTypSelected : byte
{
    None,
    Friend,
    SpawnPoint,
    Random,
}
