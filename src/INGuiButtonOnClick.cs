using UnityEngine;

/// <summary>
/// Told when an NGUI button that hands its clicks on to it is clicked.
/// </summary>
public interface INGuiButtonOnClick
{
	void NGuiButtonOnClick(Transform _t);
}
