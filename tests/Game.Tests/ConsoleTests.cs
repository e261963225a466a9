/*
 * Builds a fresh Scene1 on a generated flat world in a temporary folder for every test. It then
 * drives the scene's ConsoleWindow three ways: commands queued straight onto the console, text
 * typed into the window's field, and lines written by a telnet client. The constructor swaps the
 * app's folders and game prefs before building the scene, and Dispose ends the scene and puts the
 * folders back. Console output is read through Screen, which runs one frame and returns the text
 * of every control drawn in that frame.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// The console of the game scene and its commands, typed in the window or sent over telnet.
/// </summary>
public class ConsoleTests : IDisposable
{
	/// <summary>
	/// Kept so Dispose can put back the folders the rest of the test run uses.
	/// </summary>
	private string oldPersistent = Application.persistentFolder, oldData = Application.dataFolder;

	/// <summary>
	/// A new folder for each test instance; Dispose deletes it with everything written into it.
	/// </summary>
	private string folder = Path.Combine(Path.GetTempPath(), "consoletests_" + Guid.NewGuid().ToString("N"));

	private GameManager gm;

	private GUIWindowManager windows;

	private ConsoleWindow console;

	public ConsoleTests()
	{
		Application.persistentFolder = folder;
		Application.dataFolder = AppContext.BaseDirectory;
		GamePrefs.Set(GamePrefsEnum.GameLevelName, "Flat");
		GamePrefs.Set(GamePrefsEnum.GameName, "Console");
		// Port 0 makes the OS pick a free loopback port, and the listener is stopped before the
		// scene starts. The server port is set one below it because the telnet test connects at
		// the server port plus one, which then lands on the freed port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		GamePrefs.Set(GamePrefsEnum.GameServerPort, ((IPEndPoint)free.LocalEndpoint).Port - 1);
		free.Stop();
		// Generates the world named Flat, which GameLevelName now points at, before the scene is
		// built.
		WorldHelpers.GenerateFlatWorld("Flat", 2);
		Host.BuildScene1();
		windows = UnityEngine.Object.FindObjectOfType<GUIWindowManager>();
		gm = UnityEngine.Object.FindObjectOfType<GameManager>();
		console = (ConsoleWindow)windows.GetWindow(ConsoleWindow.WindowName);
	}

	public void Dispose()
	{
		// Ends the scene first, then clears the quit flag that the shutdown command sets.
		WorldTests.EndScene();
		Application.quitRequested = false;
		Application.persistentFolder = oldPersistent;
		Application.dataFolder = oldData;
		Directory.Delete(folder, true);
	}

	private string[] Screen()
	{
		Engine.Frame();
		// LastPass holds the controls of the frame just run, so each call shows output no older
		// than one frame.
		return GUI.LastPass.Select(c => c.Text).ToArray();
	}

	private void Run(string _command)
	{
		// One frame runs the command, because queued commands run one per frame.
		console.EnqueueCommand(_command);
		Engine.Frame();
	}

	private string[] Type(string _command)
	{
		// Field 1 is the console's input field; Return is read on the next frame, and the extra
		// frame in Screen draws the result.
		GUI.Type(1, _command);
		Input.Press(KeyCode.Return);
		Engine.Frame();
		return Screen();
	}

	[Fact]
	public void LogsAreCapturedCappedAndAnErrorOpensTheConsole()
	{
		// The log and the warning are captured without opening the console; only the error opens
		// it.
		Debug.Log("first");
		Debug.LogWarning("careful");
		Assert.False(windows.IsWindowOpen(ConsoleWindow.WindowName));
		Debug.LogError("broken");
		Assert.True(windows.IsWindowOpen(ConsoleWindow.WindowName));
		string[] screen = Screen();
		Assert.Contains("LOG: first", screen);
		Assert.Contains("WNG: careful", screen);
		Assert.Contains("ERR: broken", screen);
		for (int i = 0; i < 700; i++)
		{
			console.Print("line " + i);
		}
		screen = Screen();
		Assert.DoesNotContain("ERR: broken", screen);
		Assert.Contains("line 0", screen);
	}

	[Fact]
	public void TypedCommandsRunAndAreKeptInTheHistory()
	{
		windows.Open(ConsoleWindow.WindowName);
		string[] screen = Type("settime day");
		// The command is echoed with a leading "> ", and "settime day" reports a time of 8000.
		Assert.Contains("> settime day", screen);
		Assert.Contains("Set time to 8000", screen);
		Assert.Contains("*** ERROR: unknown command 'nosuch'", Type("nosuch"));
		// Each up-arrow gets its own frame. The second one steps back past "nosuch" to "settime
		// day", and the last Screen reads the field holding it.
		Input.Press(KeyCode.UpArrow);
		Screen();
		Input.Press(KeyCode.UpArrow);
		Screen();
		Screen();
		Assert.Equal("settime day", GUI.LastPass.First(c => c.Kind == "field").Text);
		// clear empties the output, so the earlier result is gone.
		Assert.DoesNotContain("Set time to 8000", Type("clear"));
	}

	[Fact]
	public void QueuedCommandsRunOnePerTickAndLoopRepeats()
	{
		// Only one queued command runs per frame: after the first frame only "settime 100" has
		// run, giving 8100, and the second frame's "settime night" gives 21000.
		console.EnqueueCommand("settime 100");
		console.EnqueueCommand("settime night");
		Engine.Frame();
		Assert.Equal(8100ul, gm.World.worldTime);
		Engine.Frame();
		Assert.Equal(21000ul, gm.World.worldTime);
		Run("loop listthreads");
		// The sleep of just over a second gives loop time to print its first round, headed "1
		// ===", which lists the telnet accept thread.
		System.Threading.Thread.Sleep(1100);
		windows.Open(ConsoleWindow.WindowName);
		string[] screen = Screen();
		Assert.Contains("1 ===", screen);
		Assert.Contains("Threads:", screen);
		Assert.Contains(screen, l => l.EndsWith(". thread_TelnetAccept"));
	}

	[Fact]
	public void HelpListsEachCommandAndTheCommandsDoTheirWork()
	{
		windows.Open(ConsoleWindow.WindowName);
		Run("help");
		string[] screen = Screen();
		// help prints each command as " name, aliases => description".
		Assert.Contains(" settime, st => sets the time", screen);
		Assert.Contains(" shutdown => shuts down the game", screen);
		Assert.Contains(" aiddebug => Toggles AIDirector debug output.", screen);
		Run("gameover");
		Assert.Equal(EnumGameState.Over, gm.gameState);
		bool aid = AIDirectorConstants.DebugOutput, sound = AudioManager.DebugOutput;
		Run("aiddebug");
		Run("sounddebug");
		Assert.Equal(!aid, AIDirectorConstants.DebugOutput);
		Assert.Equal(!sound, AudioManager.DebugOutput);
		// debugmenu refuses one player name and toggles the pref for the other; "dm" runs the same
		// toggle and prints the new state.
		GamePrefs.Set(GamePrefsEnum.PlayerName, "someone");
		Run("debugmenu");
		Assert.Contains("debugmenu disabled for this user", Screen());
		GamePrefs.Set(GamePrefsEnum.PlayerName, "Lead");
		bool menu = GamePrefs.GetBool(GamePrefsEnum.DebugMenuEnabled);
		Run("dm");
		Assert.Equal(!menu, GamePrefs.GetBool(GamePrefsEnum.DebugMenuEnabled));
		Assert.Contains("debugmenu " + (menu ? "off" : "on"), Screen());
		// es with a scope and a value enables that scope; es with no params reports a syntax
		// error.
		Run("es consoletest 1");
		Assert.Contains("Enabled scope consoletest", Screen());
		Run("es");
		Assert.Contains("Syntax error in params!", Screen());
	}

	[Fact]
	public void TelnetClientDrivesTheConsole()
	{
		// The telnet console listens one above GameServerPort, on the port the constructor found
		// free.
		using (TcpClient client = new TcpClient("127.0.0.1", GamePrefs.GetInt(GamePrefsEnum.GameServerPort) + 1))
		{
			NetworkStream reader = client.GetStream();
			StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
			writer.WriteLine("settime day");
			Assert.Equal("Set time to 8000", ReadUntil(reader, "Set time"));
			writer.WriteLine("shutdown");
			Assert.Equal("Shutting server down...", ReadUntil(reader, "Shutting"));
			// shutdown prints its line and sets Application.quitRequested, which Dispose clears
			// again.
			Assert.True(Application.quitRequested);
		}
	}

	/// <summary>
	/// Runs frames until the server sends a line that starts so.
	/// </summary>
	private static string ReadUntil(NetworkStream _stream, string _start)
	{
		string received = string.Empty;
		for (int i = 0; i < 500; i++)
		{
			Engine.Frame();
			while (_stream.DataAvailable)
			{
				// Each byte is appended as one char, so only single-byte text reads back
				// unchanged.
				received += (char)_stream.ReadByte();
			}
			// A line counts only once a CRLF follows it in what was received, so a line still
			// arriving is never returned. After 500 rounds of about 10 ms the method returns null,
			// and the caller's assert then fails.
			string line = received.Split("\r\n").FirstOrDefault(l => l.StartsWith(_start) && received.Contains(l + "\r\n"));
			if (line != null)
			{
				return line;
			}
			System.Threading.Thread.Sleep(10);
		}
		return null;
	}
}
