/*
 * Shows the subdirectory names of one root directory in a GUICompList and copies the selected name
 * into Entry. updateDirectoryList rebuilds arrLevels and replaces the list box, dropping any
 * selection and preselecting the first row; UpdateLevels runs it on demand. Subclasses override it
 * to change what the rows are.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GUICompWorldDirList : GUIComp
{
	protected string[] arrLevels;

	protected GUICompList listBox;

	protected string directoy;

	protected string sLevelName = string.Empty;

	public GUICompWorldDirList(string _directoy, Rect _rect)
	{
		this.rect = _rect;
		this.directoy = _directoy;
		updateDirectoryList();
	}

	public string Entry
	{
		get { return this.sLevelName; }
	}

	public override void OnGUI()
	{
		this.listBox.OnGUI();
		if (this.listBox.SelectedItemIndex != -1)
		{
			// Entry keeps its last value after Unselect sets the index to -1, since it is only
			// written while a row is selected.
			this.sLevelName = this.arrLevels[this.listBox.SelectedItemIndex];
		}
	}

	public override void OnGUILayout()
	{
		this.listBox.OnGUILayout();
		if (this.listBox.SelectedItemIndex != -1)
		{
			this.sLevelName = this.arrLevels[this.listBox.SelectedItemIndex];
		}
	}

	public bool OnListClicked()
	{
		return this.listBox.OnListClicked();
	}

	public void SelectEntry(string _entry)
	{
		this.listBox.SelectEntry(_entry);
	}

	public void Unselect()
	{
		this.listBox.SelectedItemIndex = -1;
	}

	public void UpdateLevels()
	{
		updateDirectoryList();
	}

	protected virtual void updateDirectoryList()
	{
		List<string> levels = new List<string>();
		// A missing root makes GetDirectories throw DirectoryNotFoundException, also during
		// construction.
		DirectoryInfo dirInfo = new DirectoryInfo(this.directoy);
		DirectoryInfo[] dirs = dirInfo.GetDirectories();
		foreach (DirectoryInfo dir in dirs)
		{
			levels.Add(dir.Name);
		}
		this.arrLevels = levels.ToArray();
		this.listBox = new GUICompList(this.rect, this.arrLevels);
		this.listBox.SelectedItemIndex = this.arrLevels.Length > 0 ? 0 : -1;
	}
}
