/// <summary>
/// Outcome of an answered question.
/// </summary>
public enum LevelResultType
{
	Win,
	Draw,
	Loose
}
