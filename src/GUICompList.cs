using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrollable list of text lines, of which one (or none: -1) is selected by a click.
/// </summary>
public class GUICompList : GUIComp
{
	public int SelectedItemIndex = -1;

	private List<string> lines = new List<string>();

	private Vector2 scrollPosition;

	private bool bClicked;

	public GUICompList(Rect _rect) : this(_rect, new string[0])
	{
	}

	public GUICompList(Rect _rect, string[] _lines)
	{
		rect = _rect;
		lines.AddRange(_lines);
	}

	public string SelectedEntry
	{
		get { return SelectedItemIndex != -1 ? lines[SelectedItemIndex] : null; }
	}

	public override void OnGUI()
	{
		GUILayout.BeginArea(rect);
		OnGUILayout();
		GUILayout.EndArea();
	}

	public override void OnGUILayout()
	{
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(rect.width), GUILayout.Height(rect.height));
		int selected = GUILayout.SelectionGrid(SelectedItemIndex, lines.ToArray(), 1);
		GUILayout.EndScrollView();
		bClicked = selected != SelectedItemIndex;
		SelectedItemIndex = selected;
	}

	/// <summary>
	/// True when the last draw changed the selection.
	/// </summary>
	public bool OnListClicked()
	{
		return bClicked;
	}

	/// <summary>
	/// Selects the line with this text; the selection stays as it is when there is none.
	/// </summary>
	public void SelectEntry(string _entry)
	{
		if (lines.Contains(_entry))
			SelectedItemIndex = lines.IndexOf(_entry);
	}

	public void AddLine(string _line)
	{
		lines.Add(_line);
	}

	public void Clear()
	{
		lines.Clear();
		SelectedItemIndex = -1;
	}
}
