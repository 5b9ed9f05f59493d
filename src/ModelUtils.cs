/// <summary>
/// Small lookups over the model: text keys of themes and the order of upgrades.
/// </summary>
public static class ModelUtils
{
	/// <summary>
	/// Text key of the theme's name, e.g. "Theme_logic_name".
	/// </summary>
	public static string GetNameTextKey(QuestionType questionType)
	{
		return "Theme_" + questionType.ToString().ToLower() + "_name";
	}

	/// <summary>
	/// Orders by the number of the mind level that unlocks each upgrade; throws for an upgrade that
	/// no level lists.
	/// </summary>
	public static int CompareUpgradesByLevel(Upgrade upgrade1, Upgrade upgrade2)
	{
		return MindLevelHelper.GetMindLevelForUpgrade(upgrade1).Number.CompareTo(MindLevelHelper.GetMindLevelForUpgrade(upgrade2).Number);
	}
}
