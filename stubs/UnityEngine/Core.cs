// Stand-in for the Unity engine (UnityEngine.dll): logging, time, the application and its folders,
// player prefs kept in a file, the screen, resources loaded from a folder, and keyboard input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		public static void Log(object _message) { Application.Emit(Convert.ToString(_message), LogType.Log); }
		public static void Log(object _message, Object _context) { Log(_message); }
		public static void LogWarning(object _message) { Application.Emit(Convert.ToString(_message), LogType.Warning); }
		public static void LogWarning(object _message, Object _context) { LogWarning(_message); }
		public static void LogError(object _message) { Application.Emit(Convert.ToString(_message), LogType.Error); }
		public static void LogError(object _message, Object _context) { LogError(_message); }
		public static void LogException(Exception _e) { Application.Emit(_e.GetType().Name + ": " + _e.Message, LogType.Exception, _e.StackTrace); }
		public static void DrawLine(Vector3 _from, Vector3 _to) { }
		public static void DrawLine(Vector3 _from, Vector3 _to, Color _color) { }
		public static void DrawLine(Vector3 _from, Vector3 _to, Color _color, float _duration) { }
	}

	public static class Time
	{
		private static readonly Stopwatch clock = Stopwatch.StartNew();

		/// <summary>The length of a frame the host runs.</summary>
		public static float frameLength = 0.02f;

		public static float time { get; private set; }
		public static float deltaTime { get { return frameLength; } }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			time += frameLength;
			frameCount++;
		}
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public int priority { get; set; }
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		private static LogCallback callback, threadedCallback;
		private static readonly object logLock = new object();

		/// <summary>The folder of the data the game ships with (Data/Config, Resources); the host sets it.</summary>
		public static string dataFolder = Directory.GetCurrentDirectory();

		/// <summary>The folder of saves, worlds and prefs: the working folder unless the host sets another.</summary>
		public static string persistentFolder = Directory.GetCurrentDirectory();

		/// <summary>Set when the game calls Quit; the host ends its loop then.</summary>
		public static bool quitRequested;

		public static string dataPath { get { return dataFolder; } }
		public static string persistentDataPath { get { return persistentFolder; } }
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return Engine.LoadedLevel; } }

		public static void RegisterLogCallback(LogCallback _handler) { callback = _handler; }
		public static void RegisterLogCallbackThreaded(LogCallback _handler) { threadedCallback = _handler; }
		public static void LoadLevel(string _name) { Engine.RequestLevel(_name); }
		public static AsyncOperation LoadLevelAsync(string _name) { return Engine.RequestLevel(_name); }
		public static void ExternalEval(string _script) { }

		public static void Quit()
		{
			quitRequested = true;
			Engine.Broadcast("OnApplicationQuit");
		}

		internal static void Emit(string _message, LogType _type, string _stack = "")
		{
			lock (logLock)
			{
				Console.WriteLine(_message);
			}
			if (callback != null)
			{
				callback(_message, _stack, _type);
			}
			if (threadedCallback != null)
			{
				threadedCallback(_message, _stack, _type);
			}
		}
	}

	/// <summary>Kept in the file prefs.txt under Application.persistentDataPath, a key and a value a line.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> prefs;

		private static string FileName { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		private static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, string>();
					if (File.Exists(FileName))
					{
						foreach (string line in File.ReadAllLines(FileName))
						{
							int i = line.IndexOf('=');
							if (i > 0)
							{
								prefs[line.Substring(0, i)] = Uri.UnescapeDataString(line.Substring(i + 1));
							}
						}
					}
				}
				return prefs;
			}
		}

		public static bool HasKey(string _key) { return Prefs.ContainsKey(_key); }
		public static void SetInt(string _key, int _v) { Prefs[_key] = _v.ToString(); }
		public static void SetFloat(string _key, float _v) { Prefs[_key] = _v.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string _key, string _v) { Prefs[_key] = _v ?? string.Empty; }
		public static int GetInt(string _key, int _default = 0) { int v; return HasKey(_key) && int.TryParse(Prefs[_key], out v) ? v : _default; }
		public static float GetFloat(string _key, float _default = 0f) { float v; return HasKey(_key) && float.TryParse(Prefs[_key], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : _default; }
		public static string GetString(string _key, string _default = "") { return HasKey(_key) ? Prefs[_key] : _default; }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FileName, Prefs.Select(kv => kv.Key + "=" + Uri.EscapeDataString(kv.Value)));
		}

		/// <summary>Forgets what was read, so that the next call reads the file again.</summary>
		public static void Reload() { prefs = null; }
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static bool fullScreen { get; set; }
		public static bool lockCursor { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }

		public static void SetResolution(int _width, int _height, bool _fullscreen)
		{
			width = _width;
			height = _height;
			fullScreen = _fullscreen;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	/// <summary>Loads from the folder Resources under Application.dataPath; missing art is a blank placeholder.</summary>
	public static class Resources
	{
		private static string Folder { get { return Path.Combine(Application.dataPath, "Resources"); } }

		public static Object Load(string _path) { return Load(_path, typeof(Object)); }
		public static T Load<T>(string _path) where T : Object { return (T)Load(_path, typeof(T)); }

		public static Object Load(string _path, Type _type)
		{
			string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(Folder, _path))) ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Folder, _path)), Path.GetFileName(_path) + ".*").FirstOrDefault() : null;
			if (typeof(TextAsset).IsAssignableFrom(_type) || _type == typeof(Object) && file != null && IsText(file))
			{
				if (file == null)
				{
					return null;
				}
				byte[] data = File.ReadAllBytes(file);
				return new TextAsset { name = Path.GetFileName(_path), bytes = data, text = System.Text.Encoding.UTF8.GetString(data) };
			}
			if (typeof(AudioClip).IsAssignableFrom(_type) || _type == typeof(Object) && file != null && (file.EndsWith(".wav") || file.EndsWith(".ogg")))
			{
				return new AudioClip { name = Path.GetFileName(_path) };
			}
			if (typeof(Texture).IsAssignableFrom(_type) || _type == typeof(Object))
			{
				return new Texture2D(1, 1) { name = Path.GetFileName(_path) };
			}
			if (_type == typeof(GameObject))
			{
				GameObject go;
				if (!prefabs.TryGetValue(_path, out go) || go == null)
				{
					go = LoadPrefab(_path, file);
					prefabs[_path] = go;
				}
				return go;
			}
			return null;
		}

		private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>
		/// A prefab, kept out of the scene: blank but for what its file lists, a line each: a
		/// transform path under the root ("Graphics/Model"), after an @ the last one's local position
		/// and after another its local euler angles ("Model/Head@0,0.9,0@0,-90,-90"), and after a
		/// colon a component to put there ("Graphics/Model:Animation", ":BoxCollider" for the
		/// root), with the fields the prefab sets, name=value, where a value for a field of an
		/// engine object is the resource of that path (":ItemOldGun prefabShot=Items/Shot") and one for
		/// an array lists its values with commas.
		/// </summary>
		private static GameObject LoadPrefab(string _path, string _file)
		{
			GameObject go = new GameObject(Path.GetFileName(_path));
			go.SetActive(false);
			Object.DontDestroyOnLoad(go);
			foreach (string line in _file == null ? new string[0] : File.ReadAllLines(_file))
			{
				string[] parts = line.Split(':'), path = parts[0].Split('@');
				Transform t = go.transform;
				foreach (string name in path[0].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
				{
					Transform child = t.Find(name);
					if (child == null)
					{
						child = new GameObject(name).transform;
						child.parent = t;
					}
					t = child;
				}
				for (int i = 1; i < path.Length; i++)
				{
					float[] v = path[i].Split(',').Select(f => float.Parse(f, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
					if (i == 1)
					{
						t.localPosition = new Vector3(v[0], v[1], v[2]);
					}
					else
					{
						t.localEulerAngles = new Vector3(v[0], v[1], v[2]);
					}
				}
				if (parts.Length > 1)
				{
					string[] component = parts[1].Split(' ');
					Component c = t.gameObject.AddComponent(System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Component).Assembly).Assemblies.Select(a => a.GetType(component[0]) ?? a.GetType("UnityEngine." + component[0])).First(type => type != null));
					foreach (string[] field in component.Skip(1).Select(f => f.Split('=')))
					{
						System.Reflection.FieldInfo info = c.GetType().GetField(field[0]);
						info.SetValue(c, FieldValue(info.FieldType, field[1]));
					}
				}
			}
			return go;
		}

		private static object FieldValue(Type _type, string _value)
		{
			if (_type.IsArray)
			{
				string[] values = _value.Split(',');
				Array array = Array.CreateInstance(_type.GetElementType(), values.Length);
				for (int i = 0; i < values.Length; i++)
				{
					array.SetValue(FieldValue(_type.GetElementType(), values[i]), i);
				}
				return array;
			}
			if (typeof(Component).IsAssignableFrom(_type))
			{
				GameObject go = (GameObject)Load(_value, typeof(GameObject));
				return _type == typeof(Transform) ? go.transform : go.GetComponent(_type);
			}
			if (typeof(Object).IsAssignableFrom(_type))
			{
				return Load(_value, _type);
			}
			return _type.IsEnum ? Enum.Parse(_type, _value) : Convert.ChangeType(_value, _type, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static Object[] LoadAll(string _path) { return LoadAll(_path, typeof(Object)); }

		public static Object[] LoadAll(string _path, Type _type)
		{
			string dir = Path.Combine(Folder, _path);
			if (!Directory.Exists(dir))
			{
				return new Object[0];
			}
			return Directory.GetFiles(dir).Select(f => Load(Path.Combine(_path, Path.GetFileNameWithoutExtension(f)), _type)).Where(o => o != null).ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

		private static bool IsText(string _file)
		{
			string ext = Path.GetExtension(_file).ToLower();
			return ext == ".txt" || ext == ".xml" || ext == ".bytes" || ext == ".csv";
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	/// <summary>Keys the host sends: down in the next frame, held for as many frames as it says, up in the one after.</summary>
	public static class Input
	{
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		private static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyDown(KeyCode _key) { return down.Contains(_key); }
		public static bool GetKey(KeyCode _key) { return held.ContainsKey(_key); }
		public static bool GetKeyUp(KeyCode _key) { return up.Contains(_key); }

		private static float scrollWheel;

		/// <summary>"Mouse ScrollWheel": the steps the wheel turned this frame, up positive; other axes rest.</summary>
		public static float GetAxis(string _axis) { return _axis == "Mouse ScrollWheel" ? scrollWheel : 0f; }

		/// <summary>Turns the wheel in the next frame.</summary>
		public static void Scroll(float _steps) { scrollWheel = _steps; }

		/// <summary>Presses a key for the next frame, or holds it for the next _frames frames.</summary>
		public static void Press(KeyCode _key, int _frames = 1)
		{
			down.Add(_key);
			held[_key] = _frames;
			Event.Queue(_key);
		}

		internal static void EndFrame()
		{
			scrollWheel = 0f;
			up.Clear();
			down.Clear();
			foreach (KeyCode key in held.Keys.ToList())
			{
				if (--held[key] <= 0)
				{
					held.Remove(key);
					up.Add(key);
				}
			}
		}
	}
}
