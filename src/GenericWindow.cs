/*
 * Connects the window manager to NGUI: opening or closing this window opens or closes the NGUI
 * window for the stored enum value.
 */
using UnityEngine;

public class GenericWindow : BaseWindow
{
	protected EnumNGUIWindow nguiEnum;

	public GenericWindow(EnumNGUIWindow _nguiEnum) : base(new Rect()) {
		nguiEnum = _nguiEnum;
	}

	public override void OnOpen()
	{
		NGUIWindowManager.Instance.Open(nguiEnum);
	}

	public override void OnClose()
	{
		NGUIWindowManager.Instance.Close(nguiEnum);
	}
}
