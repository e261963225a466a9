using System.Collections.Generic;

/// <summary>
/// A buff of buffs.xml, by id: its name and the smell it gives off.
/// </summary>
public class MultiBuffClass
{
	public static Dictionary<string, MultiBuffClass> s_classes = new Dictionary<string, MultiBuffClass>();

	public string Name;

	public string SmellName;

	public AIDirectorData.Smell Smell;

	public static void CleanupClasses()
	{
		s_classes.Clear();
	}
}
