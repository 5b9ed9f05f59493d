/// <summary>
/// Stores the VIP, premium and free-upgrade flags as 0 or 1 in hashed integer preferences, fetched
/// by key from PrefHashedValContainer. Turning VIP or premium on also adds a hint bundle the first
/// time. This is guarded by a separate "_data" flag that these methods never reset, so the bundle
/// is given only once even if the status is switched off and on again.
/// </summary>
public static class VipPremHelper
{
	/// <summary>
	/// These constants equal the keys written as literals in the methods below.
	/// </summary>
	public const string PrefVip = "purchase_vip";
	public const string PrefPrem = "purchase_prem";
	public const string PrefFreeUpgrades = "purchase_free_upgrades";

	public static void SetPremActive(bool active)
	{
		// Example: the first SetPremActive(true) adds 30 + 20 + 40 = 90 hints and sets the guard,
		// and a later call with true adds none.
		if (PrefHashedValContainer.GetInt("purchase_prem_data").Value != 1 && active)
		{
			HintHelper.AddHintsCount(HintType.RandomLetter, 30);
			HintHelper.AddHintsCount(HintType.FirstAndLast, 20);
			HintHelper.AddHintsCount(HintType.RemoveRedundant, 40);
			PrefHashedValContainer.GetInt("purchase_prem_data").Value = 1;
		}
		PrefHashedValContainer.GetInt("purchase_prem").Value = (!active) ? 0 : 1;
	}

	public static bool IsPremActive()
	{
		return PrefHashedValContainer.GetInt("purchase_prem").Value == 1;
	}

	public static void SetVipActive(bool active)
	{
		if (PrefHashedValContainer.GetInt("purchase_vip_data").Value != 1 && active)
		{
			HintHelper.AddHintsCount(HintType.RandomLetter, 10);
			HintHelper.AddHintsCount(HintType.FirstAndLast, 10);
			HintHelper.AddHintsCount(HintType.RemoveRedundant, 30);
			PrefHashedValContainer.GetInt("purchase_vip_data").Value = 1;
		}
		PrefHashedValContainer.GetInt("purchase_vip").Value = (!active) ? 0 : 1;
	}

	public static bool IsVipActive()
	{
		return PrefHashedValContainer.GetInt("purchase_vip").Value == 1;
	}

	public static void SetFreeUpgradesActive(bool active)
	{
		PrefHashedValContainer.GetInt("purchase_free_upgrades").Value = (!active) ? 0 : 1;
	}

	public static bool IsFreeUpgradesActive()
	{
		return PrefHashedValContainer.GetInt("purchase_free_upgrades").Value == 1;
	}
}
