using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boxes the editor shows, by category and name: each is an object spanning its blocks,
/// hidden until it is set active; the box last set active is the selected one. A category's boxes
/// show while it is visible.
/// </summary>
public class SelectionBoxManager
{
	public static SelectionBoxManager Instance = new SelectionBoxManager();

	private Dictionary<string, Dictionary<string, GameObject>> boxes = new Dictionary<string, Dictionary<string, GameObject>>();

	private DictionarySave<string, SelectionCategory> categories = new DictionarySave<string, SelectionCategory>();

	private string selectedCategory;

	private string selectedName;

	public void AddSelectionBox(string _category, string _name, Vector3i _pos, Vector3i _size)
	{
		if (!boxes.ContainsKey(_category))
		{
			boxes[_category] = new Dictionary<string, GameObject>();
			categories[_category] = new SelectionCategory { name = _category };
		}
		GameObject box = new GameObject(_category + " " + _name);
		box.transform.position = _pos.ToVector3();
		box.transform.localScale = _size.ToVector3();
		box.SetActive(false);
		boxes[_category][_name] = box;
	}

	public void SetActive(string _category, string _name, bool _bActive)
	{
		boxes[_category][_name].SetActive(_bActive && categories[_category].bVisible);
		if (_bActive)
		{
			selectedCategory = _category;
			selectedName = _name;
		}
	}

	public DictionarySave<string, SelectionCategory> GetCategories()
	{
		return categories;
	}

	public bool IsVisible(string _category)
	{
		return categories[_category].bVisible;
	}

	public void SetVisible(string _category, bool _bVisible)
	{
		categories[_category].bVisible = _bVisible;
		foreach (GameObject box in boxes[_category].Values)
		{
			box.SetActive(_bVisible);
		}
	}

	/// <summary>
	/// The category and name of the selected box, if there is one.
	/// </summary>
	public bool GetSelected(out string _category, out string _name)
	{
		_category = selectedCategory;
		_name = selectedName;
		return selectedName != null;
	}

	/// <summary>
	/// The box, which is added when it has none yet, takes the position and the size.
	/// </summary>
	public void SetPositionAndScale(string _category, string _name, Vector3 _pos, Vector3i _size)
	{
		if (!boxes.ContainsKey(_category) || !boxes[_category].ContainsKey(_name))
		{
			AddSelectionBox(_category, _name, World.worldToBlockPos(_pos), _size);
		}
		boxes[_category][_name].transform.position = _pos;
		boxes[_category][_name].transform.localScale = _size.ToVector3();
	}
}
