using UnityEngine;

/// <summary>
/// The in-game HUD; its style is the one the held items write their labels in.
/// </summary>
public class GUIInGame : MonoBehaviour
{
	public static GUIStyle guiStyleUI = new GUIStyle();
}
