/// <summary>
/// What the editor's windows may do with the boxes of a selection category.
/// </summary>
public enum EnumSelectionBoxAvailabilities
{
	CanSetInvisible,
	CanShowProperties
}
