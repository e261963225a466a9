using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of block groups in the creative menu.
/// </summary>
public class NGuiListItemGroup : MonoBehaviour
{
	public List<GroupBlock> groups = new List<GroupBlock>();
}
