using UnityEngine;

/// <summary>
/// Fades the NGUI panel on its GameObject out, over one second, once StartFadeOut is called.
/// </summary>
public class NGuiPanelFade : MonoBehaviour
{
	private bool bFadeOut;

	public void StartFadeOut()
	{
		bFadeOut = true;
	}

	protected void Update()
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (bFadeOut && panel.alpha > 0f)
			panel.alpha = Mathf.Max(0f, panel.alpha - Time.deltaTime);
	}
}
