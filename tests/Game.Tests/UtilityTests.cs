/*
 * Checks small helpers one at a time: integer flooring, an int-keyed map, scoped debug logging, a
 * microsecond stopwatch, audio clip lookup and loading an XML file by name. The assembly-wide
 * attribute below makes xUnit run every test class one after another, because tests change shared
 * static state such as the engine's log callback and GamePrefs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UtilityTests
{
	[Fact]
	public void FloorToIntRoundsDownAlsoBelowZero()
	{
		Assert.Equal(2, MathUtil.FloorToInt(2.7f));
		Assert.Equal(-1, MathUtil.FloorToInt(-0.5));
		// Each component is floored separately, so -0.1 becomes -1 rather than the 0 a plain cast
		// would give.
		Assert.Equal(new GridPosition(1, -1, 0), new GridPosition(new Vector3(1.9f, -0.1f, 0.4f)));
	}

	[Fact]
	public void IntObjectMapKeepsEntriesThroughResizeAndRemove()
	{
		IntObjectMap map = new IntObjectMap();
		// Keys are 0, 16, ..., 1584. Writing key 32 again replaces "v2" without adding an entry,
		// and removing 80 (5 × 16) returns "v5" and leaves 99 keys.
		for (int i = 0; i < 100; i++)
		{
			map.Put(i * 16, "v" + i);
		}
		map.Put(32, "again");
		Assert.Equal("v99", map.Lookup(99 * 16));
		Assert.Equal("again", map.Lookup(32));
		Assert.Equal("v5", map.Remove(80));
		Assert.Null(map.Lookup(80));
		Assert.False(map.ContainsKey(80));
		Assert.Equal(99, map.GetKeys().Count);
	}

	[Fact]
	public void DebugLogWritesOnlyEnabledScopes()
	{
		List<string> lines = new List<string>();
		Application.RegisterLogCallback((m, s, t) => lines.Add(m));
		DebugLog scoped = new DebugLog("pathing", "test", false);
		scoped.log("hidden");
		DebugLog.instance.enableScope("pathing", true);
		scoped.log("shown");
		// The callback is unregistered before the assert so the lambda stops collecting messages
		// logged by later tests.
		Application.RegisterLogCallback(null);
		Assert.Equal(new[] { "pathing: shown" }, lines);
	}

	[Fact]
	public void MicroStopwatchCountsMicroseconds()
	{
		MicroStopwatch watch = new MicroStopwatch();
		System.Threading.Thread.Sleep(20);
		// The 20 ms sleep is 20000 µs. The wide range allows for coarse sleep timing on a busy
		// machine.
		Assert.InRange(watch.ElapsedMicroseconds, 15000, 5000000);
		watch.Restart();
		Assert.True(watch.ElapsedMicroseconds < 15000);
	}

	[Fact]
	public void AudioClipsPlayAsOneShotButTheDuct()
	{
		AudioManager audio = new AudioManager();
		audio.LoadClips();
		bool oneShot;
		audio.GetAudioClip(EnumAudioClip.ShotPistol, out oneShot);
		Assert.True(oneShot);
		audio.GetAudioClip(EnumAudioClip.Duct, out oneShot);
		Assert.False(oneShot);
	}

	[Fact]
	public void XmlFileLoadsByNameWithAddedExtension()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(dir, "blocks.xml"), "<blocks><block id=\"1\"/></blocks>");
		// The name is given without an extension. The expected filename shows ".xml" is appended,
		// and xmlDoc holds the parsed document.
		XmlFile file = new XmlFile(dir, "blocks");
		Assert.Equal("blocks.xml", file.filename);
		Assert.Equal("1", file.xmlDoc.DocumentElement.FirstChild.Attributes["id"].Value);
	}
}
