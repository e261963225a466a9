using UnityEngine;

/// <summary>
/// A player: what it picks up goes to its toolbelt inventory or, when that is full, its bag. It
/// walks or runs by its input, uses up stamina, food and drink, and stays in the world when it
/// dies until it respawns.
/// </summary>
public class EntityPlayer : LivingEntity
{
	public Inventory bag = new Inventory(32);

	public float walkSpeed = 0.5f;

	public float runSpeed = 0.8f;

	public bool MovementRunning;

	public int stamina = 100;

	public LiveStats foodStat = new LiveStats(100);

	public LiveStats drinkStat = new LiveStats(100);

	public EnumAudioClip soundStamina = EnumAudioClip.SmallMoan;

	public bool JetpackWearing;

	public bool JetpackActive;


	public bool IsMale = true;

	public int Score;

	public int KilledZombies;

	public int KilledPlayers;

	/// <summary>
	/// On a server, the connection to the client whose player it is; none for the local player.
	/// </summary>
	public NetConnection netConnection;

	public int pingToServer;

	public ChunkObserver ChunkObserver = new ChunkObserver();

	public void AddScore(int _score, int _zombieKills, int _playerKills, int _otherTeamNumber)
	{
		Score += _score;
		KilledZombies += _zombieKills;
		KilledPlayers += _playerKills;
	}

	/// <summary>
	/// Where the player respawns, such as its sleeping bag, and which of them it chose.
	/// </summary>
	public System.Collections.Generic.List<Vector3i> SpawnPoints = new System.Collections.Generic.List<Vector3i>();

	public long selectedSpawnPointKey = -1;

	/// <summary>
	/// The player's name, its team (0 for none) and how often it died, which the ranking shows.
	/// </summary>
	public string EntityName = string.Empty;

	public int TeamNumber;

	public int Died;

	public Color GetTeamColor()
	{
		return Constants.cTeamColors[TeamNumber];
	}

	public override void SetEntityName(string _name)
	{
		EntityName = _name;
	}

	public override void OnEntityDeath()
	{
		base.OnEntityDeath();
		Died++;
	}

	/// <summary>
	/// distanceWalked is how far the player went on the ground and distanceClimbed how far it
	/// climbed in the last tick: both make it hungry and thirsty.
	/// </summary>
	protected float distanceWalked;

	protected float distanceClimbed;

	/// <summary>
	/// The biome the player is in; entering another one is told to onNewBiomeEntered.
	/// </summary>
	private BiomeDefinition biome;

	private bool spawned;

	public bool Spawned
	{
		get { return spawned; }
		set
		{
			spawned = value;
			onSpawnStateChanged();
		}
	}

	public int GetMaxStamina()
	{
		return 100;
	}

	public virtual float GetStaminaMultiplier()
	{
		return 1f;
	}

	protected override float GetSpeed()
	{
		return MovementRunning ? runSpeed : walkSpeed;
	}

	/// <summary>
	/// The head turns to where the player looks.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		gameObjectEntity.SetHeadAngles(RotationPitch, 0f);
	}

	public override void OnUpdateLive()
	{
		Vector3 pos = GetPosition();
		base.OnUpdateLive();
		distanceWalked = Mathf.Sqrt((PosX - pos.x) * (PosX - pos.x) + (PosZ - pos.z) * (PosZ - pos.z));
		distanceClimbed = Mathf.Max(PosY - pos.y, 0f);
		Vector3i blockPos = GetBlockPosition();
		if (GameWorld.GetBiome(blockPos.x, blockPos.z) != biome)
		{
			biome = GameWorld.GetBiome(blockPos.x, blockPos.z);
			onNewBiomeEntered(biome);
		}
	}

	/// <summary>
	/// The player is made anew each game, so it is not kept with a chunk.
	/// </summary>
	public override bool IsSavedToChunk()
	{
		return false;
	}

	/// <summary>
	/// A dead player stays in the world until it respawns.
	/// </summary>
	public override void OnDeathUpdate()
	{
		deathTime++;
	}

	public virtual void Respawn(RespawnType _reason)
	{
	}

	public virtual void SetControllable(bool _b)
	{
	}

	public virtual void EnableCamera(bool _b)
	{
	}

	public virtual bool IsAttackValid()
	{
		return false;
	}

	public virtual void OnHoldingItemChanged()
	{
	}

	protected virtual void onSpawnStateChanged()
	{
	}

	protected virtual void onNewBiomeEntered(BiomeDefinition _biome)
	{
	}
}
