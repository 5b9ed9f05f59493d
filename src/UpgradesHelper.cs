/*
 * Answers ownership and availability questions about catalog upgrades. Purchase state is saved per
 * upgrade type as an int in PrefHashedValContainer: 1 when purchased, 0 when not. Any upgrade
 * priced 0 counts as owned without reading that value. An upgrade is unlocked when an unlocked
 * mind level lists its type. The three lens tiers are also unlocked once purchased.
 */
using System.Collections.ObjectModel;
using System.Linq;

public static class UpgradesHelper
{
	public static ReadOnlyCollection<Upgrade> GetPurchasedUpgrades()
	{
		ReadOnlyCollection<Upgrade> upgrades = UpgradesContainer.GetUpgrades();
		var result = upgrades.Where(IsPurchased).ToList();
		return result.AsReadOnly();
	}

	public static ReadOnlyCollection<Upgrade> GetUnlockedUpgrades()
	{
		ReadOnlyCollection<Upgrade> upgrades = UpgradesContainer.GetUpgrades();
		var result = upgrades.Where(IsUnlocked).ToList();
		return result.AsReadOnly();
	}

	public static ReadOnlyCollection<Upgrade> GetUnlockedUpgradesAndNextLevel()
	{
		// Adds the next mind level's upgrades as well. An upgrade type listed in two levels
		// appears twice.
		var mindLevels = new System.Collections.Generic.List<MindLevel>(MindLevelHelper.GetUnlockedLevels());
		MindLevel desiredMindLevel = MindLevelHelper.GetNextLevel();
		if (desiredMindLevel != null)
		{
			mindLevels.Add(desiredMindLevel);
		}

		var result = new System.Collections.Generic.List<Upgrade>();
		foreach (MindLevel mindLevel in mindLevels)
		{
			foreach (UpgradeType upgradeType in mindLevel.UpgradeTypes)
			{
				result.Add(UpgradesContainer.GetUpgrade(upgradeType));
			}
		}

		// Lens tiers are added at the end only when they are unlocked and not already in the list.
		Upgrade lensTier1 = UpgradesContainer.GetUpgrade(UpgradeType.LensTier1);
		if (!result.Contains(lensTier1) && UpgradesHelper.IsUnlocked(lensTier1))
		{
			result.Add(lensTier1);
		}

		Upgrade lensTier2 = UpgradesContainer.GetUpgrade(UpgradeType.LensTier2);
		if (!result.Contains(lensTier2) && UpgradesHelper.IsUnlocked(lensTier2))
		{
			result.Add(lensTier2);
		}

		Upgrade lensTier3 = UpgradesContainer.GetUpgrade(UpgradeType.LensTier3);
		if (!result.Contains(lensTier3) && UpgradesHelper.IsUnlocked(lensTier3))
		{
			result.Add(lensTier3);
		}
		return result.AsReadOnly();
	}

	public static bool IsPurchased(Upgrade upgrade)
	{
		// Example: price 0 returns true before the pref is read; otherwise a stored 1 means
		// purchased.
		return upgrade.Price == 0 || PrefHashedValContainer.GetInt(StaticUpgradeTypeData.GetPrefKey(upgrade.Type)).Value > 0;
	}

	public static void SetUpgradePurchased(Upgrade upgrade, bool purchased)
	{
		PrefHashedValContainer.GetInt(StaticUpgradeTypeData.GetPrefKey(upgrade.Type)).Value = purchased ? 1 : 0;
	}

	public static bool IsUnlocked(Upgrade upgrade)
	{
		var unlockedLevels = MindLevelHelper.GetUnlockedLevels();
		foreach (MindLevel mindLevel in unlockedLevels)
		{
			if (mindLevel.UpgradeTypes.Contains(upgrade.Type))
			{
				return true;
			}
		}

		// backward compatibility:
		if (upgrade.Type == UpgradeType.LensTier1 && IsPurchased(upgrade))
		{
			return true;
		}
		if (upgrade.Type == UpgradeType.LensTier2 && IsPurchased(upgrade))
		{
			return true;
		}
		if (upgrade.Type == UpgradeType.LensTier3 && IsPurchased(upgrade))
		{
			return true;
		}

		return false;
	}

	private static readonly UpgradeType[] TattooUpgradeTypes =
	{
		UpgradeType.LikeTattoo,
		UpgradeType.HeartTattoo,
		UpgradeType.LampTattoo,
		UpgradeType.CloverTattoo,
		UpgradeType.DoveTattoo,
		UpgradeType.YinYangTattoo,
		UpgradeType.DnaTattoo,
		UpgradeType.DragonTattoo,
		UpgradeType.AtomTattoo,
	};

	public static bool IsTattoo(Upgrade upgrade)
	{
		// Matches on type only, against the nine tattoo types listed above.
		return TattooUpgradeTypes.Contains(upgrade.Type);
	}
}
