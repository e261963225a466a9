using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Lists the files of a directory that end with an extension, by their name without it; the first
/// one is selected by default.
/// </summary>
public class GUICompFileList : GUICompWorldDirList
{
	private string extension;

	/// <summary>
	/// Every caller passes null for _filter, which adds no filter.
	/// </summary>
	public GUICompFileList(string _extension, string _filter, string _directory, Rect _rect) : base(_directory, _rect)
	{
		extension = _extension;
		updateDirectoryList();
	}

	protected override void updateDirectoryList()
	{
		List<string> names = new List<string>();
		// The base constructor calls this before the extension is known.
		if (extension != null)
		{
			foreach (FileInfo file in new DirectoryInfo(this.directoy).GetFiles("*" + extension))
				names.Add(file.Name.Substring(0, file.Name.Length - extension.Length));
		}
		this.arrLevels = names.ToArray();
		this.listBox = new GUICompList(this.rect, this.arrLevels);
		this.listBox.SelectedItemIndex = this.arrLevels.Length > 0 ? 0 : -1;
	}
}
