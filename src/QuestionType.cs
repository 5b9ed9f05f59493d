/// <summary>
/// Theme of a question; the member name keys its saved progress.
/// </summary>
public enum QuestionType
{
	Logic,
	Country,
	Eyes,
	Face,
	Shadow,
	Missing,
	Overall
}
