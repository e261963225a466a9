/// <summary>
/// The NGUI windows of the scenes; each is a child of NGUIWindowManager named like its entry.
/// </summary>
public enum EnumNGUIWindow
{
	TitleMenu,
	CheckingVersion,
	Account,
	NewGame,
	ContinueGame,
	CreateWorld,
	ConnectToServer,
	OptionsSelect,
	OptionsGraphics,
	OptionsAudio,
	OptionsNetwork,
	OptionsPlayer,
	OptionsControls,
	InGameMenu,
	InventoryMenu,
	CreativeMenu,
	Forge,
	Keypad,
	Map
}
