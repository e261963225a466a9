using System.Xml;

/// <summary>
/// Reads sounds.xml: a sound element for each sound, its name and the clip it plays. A sound
/// with a noise_range is a noise that entities within the range hear, with its noise_prio and for
/// noise_ticks ticks.
/// </summary>
public class SoundsFromXml
{
	public static void CreateSounds(XmlFile _xmlFile)
	{
		AudioManager.AudioManagerConfig.Cleanup();
		NoiseManager.Cleanup();
		foreach (XmlElement element in _xmlFile.xmlDoc.DocumentElement.SelectNodes("sound"))
		{
			AudioManager.AudioManagerConfig.sounds[element.GetAttribute("name")] = element.GetAttribute("clip");
			if (element.HasAttribute("noise_range"))
			{
				NoiseManager.AddNoisySound(element.GetAttribute("clip"), new NoiseManager.Noise(element.GetAttribute("name"), int.Parse(element.GetAttribute("noise_prio")), int.Parse(element.GetAttribute("noise_range")), int.Parse(element.GetAttribute("noise_ticks"))));
			}
		}
	}
}
