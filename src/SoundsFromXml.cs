using System.Xml;

/// <summary>
/// Reads sounds.xml: a sound element for each sound, its name and the clip it plays.
/// </summary>
public class SoundsFromXml
{
	public static void CreateSounds(XmlFile _xmlFile)
	{
		AudioManager.AudioManagerConfig.Cleanup();
		foreach (XmlElement element in _xmlFile.xmlDoc.DocumentElement.SelectNodes("sound"))
		{
			AudioManager.AudioManagerConfig.sounds[element.GetAttribute("name")] = element.GetAttribute("clip");
		}
	}
}
