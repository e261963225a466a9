/*
 * Provides scope-filtered debug logging on top of Unity's Debug log. The static instance has no
 * scope and holds both the global enabled switch and the set of enabled scopes. A DebugLog made
 * with a scope forwards every call to that instance under its scope name. Plain messages need the
 * scope to be in the set and the instance to be enabled; errors need only the scope.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

internal class DebugLog
{
	public DebugLog(string _scope, string _scopeDescription, bool _bEnable)
	{
		this.scope = _scope;
		if (_scope != null && _bEnable)
		{
			DebugLog.instance.enabledScopes.Add(_scope);
		}
		else if (_scope == null && _bEnable)
		{
			this.enabled = _bEnable;
		}
	}

	public static DebugLog instance = new DebugLog(null, null, true);

	private bool enabled;

	private string scope;

	private Hashtable timers = new Hashtable();

	private HashSet<string> enabledScopes = new HashSet<string>();

	public void enableAll(bool _b)
	{
		this.enabled = _b;
	}

	public void enableScope(string _scope, bool _bEnable)
	{
		if (_bEnable && !this.enabledScopes.Contains(_scope))
		{
			this.enabledScopes.Add(_scope);
		}
		else if (!_bEnable && this.enabledScopes.Contains(_scope))
		{
			this.enabledScopes.Remove(_scope);
		}
	}

	protected void masterLog(string _txt)
	{
		if (!this.enabled)
		{
			return;
		}
		Debug.Log(_txt);
	}

	protected void masterLogError(string _txt)
	{
		Debug.LogError(_txt);
	}

	public void masterLog(string _txt, string _addTxt, bool _bStart)
	{
		if (!this.enabled)
		{
			return;
		}
		// Start and end calls pair up by their text. A start stores a Stopwatch under that text,
		// so starting the same text twice makes Hashtable.Add throw, and an end with no matching
		// start finds no timer.
		if (_bStart)
		{
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			this.timers.Add(_txt, stopwatch);
			Debug.Log("START " + _txt + _addTxt);
		}
		else
		{
			Stopwatch stopwatch = (Stopwatch)this.timers[_txt];
			stopwatch.Stop();
			Debug.Log(string.Concat(new object[]
			{
				"END   ",
				_txt,
				". Time ",
				stopwatch.ElapsedMilliseconds,
				"ms ",
				_addTxt
			}));
			this.timers.Remove(_txt);
		}
	}

	public void log(string _scope, string _txt)
	{
		if (this.enabledScopes.Contains(_scope))
		{
			this.masterLog(_scope + ": " + _txt);
		}
	}

	public void logError(string _scope, string _txt)
	{
		if (this.enabledScopes.Contains(_scope))
		{
			// On the unscoped instance this reaches masterLogError, which ignores the enabled
			// switch.
			this.logError(_scope + ": " + _txt);
		}
	}

	public void log(string _scope, string _txt, string _addTxt, bool _bStart)
	{
		if (this.enabledScopes.Contains(_scope))
		{
			this.masterLog(_scope + ": " + _txt, _addTxt, _bStart);
		}
	}

	public void log(string _txt)
	{
		if (this.scope == null)
		{
			this.masterLog(_txt);
		}
		else
		{
			DebugLog.instance.log(this.scope, _txt);
		}
	}

	public void logError(string _txt)
	{
		if (this.scope == null)
		{
			this.masterLogError(_txt);
		}
		else
		{
			DebugLog.instance.logError(this.scope, _txt);
		}
	}

	public void log(string _txt, bool _bStart)
	{
		this.log(_txt, string.Empty, _bStart);
	}

	public void log(string _txt, string _addTxt, bool _bStart)
	{
		if (this.scope == null)
		{
			this.masterLog(_txt, _addTxt, _bStart);
		}
		else
		{
			DebugLog.instance.log(this.scope, _txt, _addTxt, _bStart);
		}
	}
}
