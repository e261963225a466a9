using UnityEngine;

/// <summary>
/// Opens and closes the NGUI windows of a scene: each is a child GameObject named like its
/// EnumNGUIWindow entry, and an open window is an active one.
/// </summary>
public class NGUIWindowManager : MonoBehaviour
{
	public static NGUIWindowManager Instance;

	protected void Awake()
	{
		Instance = this;
	}

	public Transform GetWindow(EnumNGUIWindow _window)
	{
		return transform.Find(_window.ToString());
	}

	public void Open(EnumNGUIWindow _window)
	{
		GetWindow(_window).gameObject.SetActive(true);
	}

	public void Close(EnumNGUIWindow _window)
	{
		GetWindow(_window).gameObject.SetActive(false);
	}
}
