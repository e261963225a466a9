using UnityEngine;

/// <summary>
/// On an NGUI button: hands its click on to its delegate, with the button.
/// </summary>
public class NGuiButtonOnClickHandler : MonoBehaviour
{
	public INGuiButtonOnClick OnClickDelegate;

	private void OnClick()
	{
		if (OnClickDelegate != null)
		{
			OnClickDelegate.NGuiButtonOnClick(transform);
		}
	}
}
