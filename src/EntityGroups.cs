using System.Collections.Generic;

/// <summary>
/// The entity groups of entitygroups.xml: the entity class names of each group.
/// </summary>
public class EntityGroups
{
	public static Dictionary<string, List<string>> list = new Dictionary<string, List<string>>();

	public static void Cleanup()
	{
		list.Clear();
	}
}
