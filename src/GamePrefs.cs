using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's settings: a value for each GamePrefsEnum entry, starting from its default. Save keeps
/// them in PlayerPrefs under the entry's name, and a new instance reads them back from there.
/// </summary>
public class GamePrefs
{
	private static readonly object[] defaults = new object[]
	{
		"my level",                 // CreateLevelName
		10,                         // CreateLevelDim
		1f,                         // OptionsMusicVolumeLevel
		1f,                         // OptionsOverallAudioVolumeLevel
		true,                       // OptionsImageEffects
		true,                       // OptionsReflectiveWater
		5,                          // OptionsChunksViewDim
		50,                         // OptionsShadowDistance
		string.Empty,               // OptionsPlayerClass
		0,                          // OptionsPlayerSkinIndex
		0,                          // OptionsAA
		1f,                         // OptionsMouseSensitivity
		false,                      // OptionsInvertMouse
		"My game",                  // GameName
		string.Empty,               // GameLevelName
		(int)EnumConnectionMode.Undef, // GameConnectionMode
		Constants.cDefaultPort,     // GameServerPort
		false,                      // GameDedicatedServer
		"127.0.0.1",                // GameConnectToServerIP: this machine
		Constants.cDefaultPort,     // GameConnectToServerPort
		"Player",                   // PlayerName
		string.Empty,               // PlayerPassword
		false,                      // PlayerAutologin
		false,                      // DebugShowEntityTasks
		false,                      // DebugMenuEnabled
	};

	/// <summary>
	/// Made after the defaults above, which it starts from.
	/// </summary>
	public static GamePrefs Instance = new GamePrefs();

	private object[] values = new object[(int)GamePrefsEnum.Last];

	public GamePrefs()
	{
		for (int i = 0; i < values.Length; i++)
		{
			string key = ((GamePrefsEnum)i).ToString();
			values[i] = PlayerPrefs.HasKey(key) ? Convert.ChangeType(PlayerPrefs.GetString(key), defaults[i].GetType(), CultureInfo.InvariantCulture) : defaults[i];
		}
	}

	public void Save()
	{
		for (int i = 0; i < values.Length; i++)
			PlayerPrefs.SetString(((GamePrefsEnum)i).ToString(), Convert.ToString(values[i], CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	public static void Set(GamePrefsEnum _eProperty, object _value)
	{
		Instance.values[(int)_eProperty] = Convert.ChangeType(_value, defaults[(int)_eProperty].GetType(), CultureInfo.InvariantCulture);
	}

	public static bool IsDefault(GamePrefsEnum _eProperty)
	{
		return Instance.values[(int)_eProperty].Equals(defaults[(int)_eProperty]);
	}

	public static int GetInt(GamePrefsEnum _eProperty) { return Convert.ToInt32(Instance.values[(int)_eProperty]); }
	public static float GetFloat(GamePrefsEnum _eProperty) { return Convert.ToSingle(Instance.values[(int)_eProperty]); }
	public static bool GetBool(GamePrefsEnum _eProperty) { return Convert.ToBoolean(Instance.values[(int)_eProperty]); }
	public static string GetString(GamePrefsEnum _eProperty) { return Convert.ToString(Instance.values[(int)_eProperty], CultureInfo.InvariantCulture); }
}
