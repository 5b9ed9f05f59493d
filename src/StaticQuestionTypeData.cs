/// <summary>
/// Builds a per-type preference key, for example QuestionType.Logic gives "last_level_Logic".
/// </summary>
public static class StaticQuestionTypeData
{
	public static string GetPrefKey(this QuestionType questionType)
	{
		return "last_level_" + questionType;
	}
}
