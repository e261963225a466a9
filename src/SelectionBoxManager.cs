using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boxes the editor shows, by category and name: each is an object spanning its blocks,
/// hidden until it is set active.
/// </summary>
public class SelectionBoxManager
{
	public static SelectionBoxManager Instance = new SelectionBoxManager();

	private Dictionary<string, Dictionary<string, GameObject>> boxes = new Dictionary<string, Dictionary<string, GameObject>>();

	public void AddSelectionBox(string _category, string _name, Vector3i _pos, Vector3i _size)
	{
		if (!boxes.ContainsKey(_category))
		{
			boxes[_category] = new Dictionary<string, GameObject>();
		}
		GameObject box = new GameObject(_category + " " + _name);
		box.transform.position = _pos.ToVector3();
		box.transform.localScale = _size.ToVector3();
		box.SetActive(false);
		boxes[_category][_name] = box;
	}

	public void SetActive(string _category, string _name, bool _bActive)
	{
		boxes[_category][_name].SetActive(_bActive);
	}
}
