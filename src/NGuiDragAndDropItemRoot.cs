using UnityEngine;

/// <summary>
/// The NGUI root that items are dragged and dropped under.
/// </summary>
public class NGuiDragAndDropItemRoot : MonoBehaviour
{
	public static UIRoot uiRoot
	{
		get { return (UIRoot)FindObjectOfType(typeof(UIRoot)); }
	}

	/// <summary>
	/// How many pixels of the root a pixel of the screen is.
	/// </summary>
	public static float GetPixelRatioFactor(UIRoot _root)
	{
		return (float)_root.manualHeight / Screen.height;
	}
}
