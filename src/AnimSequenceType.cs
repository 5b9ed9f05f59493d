/// <summary>
/// Screen whose mind animation sequence is wanted.
/// </summary>
public enum AnimSequenceType
{
	Main,
	Inventory,
	Game,
	ResultLoose,
	ResultDraw,
	ResultWin
}
