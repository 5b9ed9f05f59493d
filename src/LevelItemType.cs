/// <summary>
/// Tile of the level menu: the exam or one theme.
/// </summary>
public enum LevelItemType
{
	Exam,
	Logic,
	Country,
	Eye,
	Face,
	Shadow,
	Missing,
	Overall
}
