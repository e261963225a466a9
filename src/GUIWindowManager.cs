using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of a scene's named windows. Draws the open ones in OnGUI, in the order they were opened,
/// and calls their OnOpen, OnUpdate and OnClose hooks; ticks every window, open or not.
/// </summary>
public class GUIWindowManager : MonoBehaviour
{
	public static GUIStyle DefaultGUIStyle = new GUIStyle();

	/// <summary>
	/// Set by a window when one of its buttons is pressed.
	/// </summary>
	public bool bButtonPressed;

	private Dictionary<string, BaseWindow> windows = new Dictionary<string, BaseWindow>();
	private List<BaseWindow> openWindows = new List<BaseWindow>();

	/// <summary>
	/// While a modal window is open, only it draws with input active.
	/// </summary>
	private BaseWindow modalWindow;

	public void Add(string _name, BaseWindow _window)
	{
		windows[_name] = _window;
		_window.WindowManager = this;
	}

	public BaseWindow GetWindow(string _name)
	{
		BaseWindow window;
		windows.TryGetValue(_name, out window);
		return window;
	}

	public bool IsWindowOpen(string _name)
	{
		BaseWindow window = GetWindow(_name);
		return window != null && window.IsActive;
	}

	public void Open(string _name, bool _bModal = false)
	{
		Open(GetWindow(_name), _bModal);
	}

	public void Open(BaseWindow _window, bool _bModal)
	{
		if (_bModal)
			modalWindow = _window;
		if (_window.IsActive)
			return;
		_window.IsActive = true;
		openWindows.Add(_window);
		_window.OnOpen();
		_window.RequestFocus();
	}

	public void Close(string _name)
	{
		Close(GetWindow(_name));
	}

	public void Close(BaseWindow _window)
	{
		if (modalWindow == _window)
			modalWindow = null;
		if (!_window.IsActive)
			return;
		_window.IsActive = false;
		openWindows.Remove(_window);
		_window.OnClose();
	}

	/// <summary>
	/// Opens the local player's toolbelt and bag (GUIWindowBag), beside a window that trades with them.
	/// </summary>
	public void OpenBag(bool _bModal)
	{
		Open(GUIWindowBag.ID, _bModal);
	}

	public void CloseBag()
	{
		Close(GUIWindowBag.ID);
	}

	public void SwitchVisible(string _name)
	{
		if (IsWindowOpen(_name))
			Close(_name);
		else
			Open(_name);
	}

	protected void Update()
	{
		foreach (BaseWindow window in new List<BaseWindow>(windows.Values))
			window.Tick();
		foreach (BaseWindow window in openWindows.ToArray())
			window.OnUpdate();
	}

	protected void OnGUI()
	{
		// A window may also close itself by clearing IsActive.
		openWindows.RemoveAll(w => !w.IsActive);
		foreach (BaseWindow window in openWindows.ToArray())
		{
			if (!window.IsActive)
				continue;
			GUI.matrix = window.Transform;
			GUILayout.BeginArea(new Rect(0f, 0f, window.Bounds.width, window.Bounds.height));
			window.DrawWindow(modalWindow == null || modalWindow == window);
			GUILayout.EndArea();
		}
		GUI.matrix = Matrix4x4.identity;
	}
}
