/// <summary>
/// The owner of a selection category: it says what may be done with its boxes and shows the
/// properties of the selected one.
/// </summary>
public interface ISelectionBoxCallback
{
	bool OnSelectionBoxIsAvailable(string _category, EnumSelectionBoxAvailabilities _criteria);

	void OnSelectionBoxShowProperties(bool _bVisible, GUIWindowManager _windowManager);
}
