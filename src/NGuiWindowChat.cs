using UnityEngine;

/// <summary>
/// The chat window: its label shows the lines, each after the name of the player who wrote it.
/// </summary>
public class NGuiWindowChat : MonoBehaviour
{
	public void AddLine(string _playerName, string _text)
	{
		GetComponent<UILabel>().text += (_playerName.Length > 0 ? _playerName + ": " : string.Empty) + _text + "\n";
	}
}
