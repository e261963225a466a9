/// <summary>
/// A stat such as food or drink: it falls by one point for each unit of exhaustion. The life level
/// is what is left of it.
/// </summary>
public class LiveStats
{
	private int maxLevel;

	private float level;

	private float exhaustion;

	public LiveStats(int _maxLevel)
	{
		maxLevel = _maxLevel;
		level = _maxLevel;
	}

	public void AddExhaustion(float _v)
	{
		exhaustion += _v;
	}

	/// <summary>
	/// Each whole unit of exhaustion takes a point of the level, down to 0.
	/// </summary>
	public void OnUpdate(EntityPlayer _player)
	{
		while (exhaustion >= 1f)
		{
			exhaustion -= 1f;
			level = System.Math.Max(level - 1f, 0f);
		}
	}

	public float GetLifeLevel()
	{
		return level;
	}

	public void Reset()
	{
		level = maxLevel;
		exhaustion = 0f;
	}

	public LiveStats Clone()
	{
		return (LiveStats)MemberwiseClone();
	}
}
