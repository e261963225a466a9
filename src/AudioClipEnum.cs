/// <summary>
/// Names every sound clip by a fixed number, with None at 0 as the first element and game sounds
/// numbered 1 to 48. Ambient clips take the block from 1000, between Ambient_Start and
/// Ambient_Stop, and DynamicEnumsStartHere sits at 10000, above every fixed entry.
/// </summary>
public enum EnumAudioClip
{
    // "None" must be the first element!
    None = 0,

    HitAndMoan = 1,

    Digging = 2,

    DiggingCompleted = 3,

    BuildingCompleted = 4,

    Duct = 5,

    UfoCrashToWall = 6,

    EntityHitsGround = 7,

    ItemCollected = 8,

    ItemDropped = 9,

    SpawnPointTaken = 10,

    OpenDoor = 11,

    CloseDoor = 12,

    HealthPotionTaken = 13,

    Zombie = 14,

    ShotPistol = 15,

    GunReload = 16,

    GunEmpty = 17,

    ShotRocket = 18,

    ShotSMG = 19,

    ShotUzi = 20,

    ZombieSeesEnemy = 21,

    Detector = 22,

    ArmorTaken = 23,

    JumpadStart = 24,

    PlayerDies = 25,

    Ding = 26,

    GunReloadSniper = 27,

    Skeleton1 = 28,

    Skeleton2 = 29,

    Monster1 = 30,

    Monster2 = 31,

    MonsterAttacks = 32,

    MonsterDies = 33,

    FallingIntoWater = 34,

    OpenParachute = 35,

    ZombieMoan = 36,

    ZombieAttack = 37,

    ZombieAlert = 38,

    ZombieDeath = 39,

    ZombiePain = 40,

    SmallMoan = 41,

    BigMoan = 42,

    Swoosh = 43,

    Eating = 44,

    StagDeath = 45,

    StagPain = 46,

    TrunkBreaks = 47,

    StoneDestroy = 48,

    Ambient_Start = 1000,

    Ambient_Grills = 1001,

    Ambient_Cave = 1002,

    Ambient_Radio = 1003,

    Ambient_Creepy1 = 1004,

    Ambient_forest_lp01 = 1005,

    Ambient_Stop = 1006,

    /// <summary>
    /// The explicit values leave 49–999 and 1007–9999 free, so new fixed clips can go below this
    /// mark without renumbering.
    /// </summary>
    DynamicEnumsStartHere = 10000
}

/// <summary>
/// These members take implicit values 0–3 in declaration order, so reordering them changes their
/// numbers.
/// </summary>
public enum EnumSoundPlayMode
{
    OneShot,
    Loop,
    LoopEnd,
    End
}
