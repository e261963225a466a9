/*
 * Lists saved games across all level folders under the root: each level's Saves subfolder is
 * scanned, and each save folder holding main.ttw becomes an entry "level - save". Three parallel
 * arrays share one index: arrLevels holds the labels, arrDirectories the level names, arrGames the
 * save names. OnGUILayout copies the selected row's names into LevelName and GameName.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GUICompSavedGameList : GUICompWorldDirList
{
	protected string[] arrDirectories;

	protected string[] arrGames;

	private string levelName;

	private string gameName;

	public GUICompSavedGameList(string _directoy, Rect _rect) : base(_directoy, _rect)
	{
		updateDirectoryList();
	}

	public string LevelName
	{
		get { return this.levelName; }
	}

	public string GameName
	{
		get { return this.gameName; }
	}

	public void SelectEntry(string _sLevelName, string _sGameName)
	{
		// Builds the same "level - save" label that updateDirectoryList stores, so the matching
		// row is found.
		this.listBox.SelectEntry(_sLevelName + " - " + _sGameName);
	}

	public override void OnGUILayout()
	{
		base.OnGUILayout();
		if (this.listBox.SelectedItemIndex != -1)
		{
			// The list index also fits arrDirectories and arrGames because all three arrays are
			// filled together in one loop.
			this.levelName = this.arrDirectories[this.listBox.SelectedItemIndex];
			this.gameName = this.arrGames[this.listBox.SelectedItemIndex];
		}
	}

	protected override void updateDirectoryList()
	{
		List<string> entries = new List<string>();
		List<string> directories = new List<string>();
		List<string> games = new List<string>();
		DirectoryInfo dirInfo = new DirectoryInfo(this.directoy);
		DirectoryInfo[] levelDirs = dirInfo.GetDirectories();
		foreach (DirectoryInfo levelDir in levelDirs)
		{
			string savesPath = levelDir.FullName + "/Saves";
			if (Directory.Exists(savesPath))
			{
				DirectoryInfo[] saveDirs = new DirectoryInfo(savesPath).GetDirectories();
				foreach (DirectoryInfo saveDir in saveDirs)
				{
					if (File.Exists(saveDir.FullName + "/main.ttw"))
					{
						entries.Add(levelDir.Name + " - " + saveDir.Name);
						directories.Add(levelDir.Name);
						games.Add(saveDir.Name);
					}
				}
			}
		}
		this.arrLevels = entries.ToArray();
		this.arrDirectories = directories.ToArray();
		this.arrGames = games.ToArray();
		this.listBox = new GUICompList(this.rect, this.arrLevels);
		// The first entry is preselected; an empty list gives -1, which OnGUILayout skips.
		this.listBox.SelectedItemIndex = this.arrLevels.Length > 0 ? 0 : -1;
	}
}
