using System.Collections.Generic;

/// <summary>
/// What the AI director knows: the smells, by name, that buffs refer to.
/// </summary>
public class AIDirectorData
{
	public class Smell
	{
		public string name;
	}

	public static Dictionary<string, Smell> smells = new Dictionary<string, Smell>();

	public static void InitStatic()
	{
		smells.Clear();
	}

	public static bool FindSmell(string _name, out Smell _smell)
	{
		return smells.TryGetValue(_name, out _smell);
	}

	public static void Cleanup()
	{
		smells.Clear();
	}
}
