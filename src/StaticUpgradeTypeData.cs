/// <summary>
/// Builds an upgrade's preference key, for example UpgradeType.SantaHat gives "upgrade_SantaHat".
/// </summary>
public static class StaticUpgradeTypeData
{
	public static string GetPrefKey(this UpgradeType upgradeType)
	{
		return "upgrade_" + upgradeType;
	}
}
