/// <summary>
/// Help overlay of a screen; the member name keys whether it was shown.
/// </summary>
public enum HelpType
{
	MainMenuScreen,
	LevelMenuScreen,
	GameScreen,
	InventoryDialog,
	ResultScreen
}
