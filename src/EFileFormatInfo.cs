/// <summary>
/// Where data files come from: false reads them as files from disk, true as loaded resources.
/// </summary>
public class EFileFormatInfo
{
	public static bool ContentsPath = false;
}
