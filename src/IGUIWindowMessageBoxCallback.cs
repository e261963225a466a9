/// <summary>
/// Told when the OK of a message box is pressed.
/// </summary>
public interface IGUIWindowMessageBoxCallback
{
	void GUIWindowMessageBox_OnOkPressed();
}
