/// <summary>
/// Builds hint preference keys, for example RandomLetter gives "hints_RandomLetter" and
/// "active_hints_RandomLetter".
/// </summary>
public static class StaticHintTypeData
{
	public static string GetAllPrefName(this HintType hintType)
	{
		return "hints_" + hintType;
	}

	public static string GetActivePrefName(this HintType hintType)
	{
		return "active_hints_" + hintType;
	}
}
