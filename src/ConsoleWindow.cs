/*
 * Implements an in-game console window that collects every Unity log message, shows the messages
 * in a scrolling list above a command line, and runs registered commands. Log messages can arrive
 * from any thread, so entries go into a locked list, and drawing works from a copy of it. Commands
 * from other threads are queued with EnqueueCommand and run one per Tick. A command prefixed with
 * loop is stored and re-run from Tick at its own interval until another command runs. Each entry
 * is also forwarded to the telnet server once one is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class ConsoleWindow : BaseWindow
{
	public ConsoleWindow() : base(new Rect(0f, 0f, Screen.width, Screen.height / 3))
	{
		this.sw.Start();
		// The threaded callback means OnLogMessage may run off the main thread;
		// UnregisterLogCallback removes it by registering null.
		Application.RegisterLogCallbackThreaded(new Application.LogCallback(this.OnLogMessage));
	}

	public void UnregisterLogCallback()
	{
		Application.RegisterLogCallbackThreaded(null);
	}

	public void SetTelnetServer(NetTelnetServer _listener)
	{
		this.telnetServer = _listener;
	}

	private void OnLogMessage(string _message, string _stackTrace, LogType _type)
	{
		string text = string.Empty;
		// Errors, asserts and exceptions open the window; plain logs and warnings do not.
		switch (_type)
		{
		case LogType.Log:
			text = "LOG: " + _message;
			break;
		case LogType.Error:
			text = "ERR: " + _message;
			this.OpenOnError(_message);
			break;
		case LogType.Assert:
			text = "AST: " + _message;
			this.OpenOnError(_message);
			break;
		case LogType.Warning:
			text = "WNG: " + _message;
			break;
		case LogType.Exception:
			text = "EXC: " + _message;
			this.OpenOnError(_message);
			break;
		}
		this.AddEntry(new ConsoleWindow.LogEntry(text, _stackTrace, _type));
	}

	private void OpenOnError(string _message)
	{
		// Messages with either of these two prefixes are still logged but do not open the window.
		if (_message.StartsWith("Can't send RPC"))
		{
			return;
		}
		if (_message.StartsWith("You are trying to load data from"))
		{
			return;
		}
		if (!this.WindowManager.IsWindowOpen(ConsoleWindow.WindowName))
		{
			this.WindowManager.Open(this, true);
		}
	}

	private void AddEntry(ConsoleWindow.LogEntry _entry)
	{
		// Log messages come from any thread, so the list is locked while it changes or is drawn.
		lock (this.logEntries)
		{
			this.logEntries.Add(_entry);
			// Keeps at most 700 entries and drops the oldest first.
			if (this.logEntries.Count > 700)
			{
				this.logEntries.RemoveAt(0);
			}
		}
		if (this.telnetServer != null)
		{
			this.telnetServer.WriteToClient(_entry.Text);
		}
	}

	public override void DrawWindow(bool _inputActive)
	{
		int x = 0;
		int y = 0;
		int width = Screen.width;
		int height = Screen.height / 3;
		GUI.Box(new Rect(x, y, width, height), string.Empty);
		// Entries come from a copy taken under the lock, so messages that arrive during the draw
		// do not change the list being iterated.
		this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition, new GUILayoutOption[]
		{
			GUILayout.Width(width),
			GUILayout.Height(height)
		});
		foreach (ConsoleWindow.LogEntry current in this.GetEntries())
		{
			switch (current.Type)
			{
			case LogType.Error:
			case LogType.Assert:
			case LogType.Exception:
				GUI.color = Color.red;
				break;
			case LogType.Warning:
				GUI.color = Color.yellow;
				break;
			case LogType.Log:
				GUI.color = Color.white;
				break;
			}
			GUILayout.Label(current.Text, new GUILayoutOption[0]);
			GUILayout.Space(-10f);
		}
		GUILayout.Space(10f);
		GUILayout.EndScrollView();
		GUI.color = Color.white;
		GUI.SetNextControlName("CommandField");
		this.commandText = GUI.TextField(new Rect(x, height, width - 50, 23f), this.commandText);
		if (this.focusRequested)
		{
			this.focusRequested = false;
			GUI.FocusControl("CommandField");
		}
		// The Close button only clears IsActive, while Escape closes the window through the
		// WindowManager.
		if (GUI.Button(new Rect(x + width - 50, height, 50f, 23f), "Close"))
		{
			this.IsActive = false;
		}
		else
		{
			if (Event.current.isKey)
			{
				if (Event.current.keyCode == KeyCode.Escape)
				{
					this.WindowManager.Close(this);
				}
				if (Event.current.keyCode == KeyCode.Return && this.commandText.Length > 0)
				{
					this.Print("> " + this.commandText);
					this.ExecuteCommand(this.commandText);
					// A command equal to the last history entry is not added again, and
					// historyIndex then stays where it was.
					if (this.commandHistory.Count == 0 || !this.commandHistory[this.commandHistory.Count - 1].Equals(this.commandText))
					{
						this.commandHistory.Add(this.commandText);
						// The index points one past the end, so the first Up arrow shows the
						// newest entry.
						this.historyIndex = this.commandHistory.Count;
					}
					this.commandText = string.Empty;
				}
				if (Event.current.keyCode == KeyCode.UpArrow && this.commandHistory.Count > 0)
				{
					// Up and Down stop at the first and last entry rather than wrapping.
					this.historyIndex = Mathf.Max(0, this.historyIndex - 1);
					this.commandText = this.commandHistory[this.historyIndex];
				}
				if (Event.current.keyCode == KeyCode.DownArrow && this.commandHistory.Count > 0)
				{
					this.historyIndex = Mathf.Min(this.commandHistory.Count - 1, this.historyIndex + 1);
					this.commandText = this.commandHistory[this.historyIndex];
				}
			}
		}
	}

	public override void Tick()
	{
		// lastLoopTime is not reset when a loop starts, so the first run can come on the next
		// tick; each run is numbered and gets no parameters.
		if (this.loopCommand != null && this.sw.ElapsedMilliseconds - this.lastLoopTime > this.loopCommand.GetLoopInterval())
		{
			this.Print(string.Empty + ++this.loopCount + " ===");
			this.lastLoopTime = this.sw.ElapsedMilliseconds;
			this.loopCommand.Execute(new string[0]);
		}
		// Only the oldest queued command runs per tick; the count is checked before the lock is
		// taken.
		if (this.pendingCommands.Count > 0)
		{
			lock (this.pendingCommands)
			{
				this.ExecuteCommand(this.pendingCommands[0]);
				this.pendingCommands.RemoveAt(0);
			}
		}
	}

	public void Print(string _line)
	{
		this.AddEntry(new ConsoleWindow.LogEntry(_line, string.Empty, LogType.Log));
		// A large y scrolls the view to the bottom on the next draw.
		this.scrollPosition.y = 100000f;
	}

	public void ClearLog()
	{
		lock (this.logEntries)
		{
			this.logEntries.Clear();
		}
	}

	private ConsoleWindow.LogEntry[] GetEntries()
	{
		lock (this.logEntries)
		{
			return this.logEntries.ToArray();
		}
	}

	public void PrintHelp()
	{
		this.AddEntry(new ConsoleWindow.LogEntry("*** Commands ***", string.Empty, LogType.Log));
		foreach (ConsoleCommand current in this.commands)
		{
			current.PrintHelpLine(this);
		}
	}

	public void RegisterCommand(ConsoleCommand _cmd)
	{
		this.commands.Add(_cmd);
	}

	public void EnqueueCommand(string _command)
	{
		lock (this.pendingCommands)
		{
			this.pendingCommands.Add(_command);
		}
	}

	private void ExecuteCommand(string _command)
	{
		if (_command.Length == 0)
		{
			return;
		}
		// Any non-empty command, even an unknown one, stops a running loop.
		this.loopCommand = null;
		this.loopCount = 0;
		bool bLoop = false;
		if (_command.StartsWith("loop "))
		{
			bLoop = true;
			_command = _command.Substring(5);
		}
		// Splits on single spaces, so repeated spaces give empty parameters.
		string[] words = _command.Split(new char[]
		{
			' '
		});
		if (words.Length == 0)
		{
			return;
		}
		// clear and help are built in and checked before the registered aliases, so a loop prefix
		// on them starts no loop.
		if (words[0].Equals("clear"))
		{
			this.ClearLog();
		}
		else if (words[0].Equals("help"))
		{
			this.PrintHelp();
		}
		else
		{
			bool bFound = false;
			foreach (ConsoleCommand current in this.commands)
			{
				string[] aliases = current.GetAliases();
				foreach (string alias in aliases)
				{
					// Empty aliases are skipped, so they can never match. The break leaves only
					// the alias loop, so every command that shares the first word runs.
					if (alias.Length > 0 && alias.Equals(words[0]))
					{
						if (!bLoop)
						{
							// The parameters are the words after the command name; "settime night"
							// gives ["night"].
							string[] parameters = new string[words.Length - 1];
							for (int j = 1; j < words.Length; j++)
							{
								parameters[j - 1] = words[j];
							}
							current.Execute(parameters);
						}
						else
						{
							this.loopCommand = current;
						}
						bFound = true;
						break;
					}
				}
			}
			if (!bFound)
			{
				this.Print("*** ERROR: unknown command '" + words[0] + "'");
			}
		}
	}

	public override void RequestFocus()
	{
		this.focusRequested = true;
	}

	private Vector2 scrollPosition = new Vector2(0f, float.MaxValue);

	private List<ConsoleWindow.LogEntry> logEntries = new List<ConsoleWindow.LogEntry>();

	protected Stopwatch sw = new Stopwatch();

	private List<ConsoleCommand> commands = new List<ConsoleCommand>();

	private List<string> commandHistory = new List<string>();

	private string commandText = string.Empty;

	private List<string> pendingCommands = new List<string>();

	private long lastLoopTime;

	private int loopCount;

	private int historyIndex;

	private ConsoleCommand loopCommand;

	private bool focusRequested;

	private NetTelnetServer telnetServer;

	private struct LogEntry
	{
		public LogEntry(string _text, string _stackTrace, LogType _type)
		{
			this.Text = _text;
			this.StackTrace = _stackTrace;
			this.Type = _type;
		}

		public string Text;

		public LogType Type;

		public string StackTrace;
	}

	public static string WindowName = "GUIWindowConsole";
}
