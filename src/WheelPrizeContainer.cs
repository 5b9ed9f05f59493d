/*
 * Builds the twelve wheel slots fresh on each call, in a fixed order. Three slots depend on the
 * player's state. Owning lens tier 3 swaps the gold lens for hint pack 4. An active prem or vip
 * swaps the prem prize for hint pack 5. When WheelHelper finds no upgrade to offer, hint pack 6
 * replaces the better-upgrade slot. Money slots show their amounts from WheelHelper, for example
 * "+50" for SmilePlus2 and "-20" for SmileMinus2.
 */
using System.Collections.Generic;

public static class WheelPrizeContainer
{
	/// <summary>
	/// Matches the twelve entries built below. The list length is not checked against it.
	/// </summary>
	private const int PrizesCount = 12;

	public static List<WheelPrize> GetPrizeDatas()
	{
		// Worked out once per call, so the slot shows the best candidate at the time the wheel is
		// built.
		Upgrade betterUpgrade = WheelHelper.GetBetterUpgrade();
		return new List<WheelPrize>
		{
			UpgradesHelper.IsPurchased(UpgradesContainer.GetUpgrade(UpgradeType.LensTier3))
				? new WheelPrize(PrizeType.HintPack4,			"ui/purchases/product_name_03",				string.Empty,													"WheelPrize_hint_pack_4",			1)
				: new WheelPrize(PrizeType.GoldLens,			"ui/upgrades/lens_tier_3",					string.Empty,													"WheelPrize_gold_lens",				1),

			new WheelPrize(PrizeType.SmilePlus1,			"ui/wheel_prizes/smile_funny",				"+" + WheelHelper.GetMoneyPlusValue(PrizeType.SmilePlus1),		"WheelPrize_smile_plus_1",			11),
			new WheelPrize(PrizeType.SmileMinus1,			"ui/wheel_prizes/smile_upset",				"-" + WheelHelper.GetMoneyMinusValue(PrizeType.SmileMinus1),	"WheelPrize_smile_minus_1",			11),
			new WheelPrize(PrizeType.HintPack1,				"ui/purchases/product_name_06",				string.Empty,													"WheelPrize_hint_pack_1",			11),

			VipPremHelper.IsPremActive() || VipPremHelper.IsVipActive()
				? new WheelPrize(PrizeType.HintPack5,			"ui/purchases/product_name_02",				string.Empty,													"WheelPrize_hint_pack_5",			0.1f)
				: new WheelPrize(PrizeType.Prem,				"ui/purchases/product_name_14",				string.Empty,													"WheelPrize_prem",					0.1f),

			new WheelPrize(PrizeType.SmilePlus2,			"ui/wheel_prizes/smile_funny",				"+" + WheelHelper.GetMoneyPlusValue(PrizeType.SmilePlus2),		"WheelPrize_smile_plus_2",			11),
			new WheelPrize(PrizeType.SmileMinus2,			"ui/wheel_prizes/smile_upset",				"-" + WheelHelper.GetMoneyMinusValue(PrizeType.SmileMinus2),	"WheelPrize_smile_minus_2",			11),
			new WheelPrize(PrizeType.HintPack2,				"ui/purchases/product_name_05",				string.Empty,													"WheelPrize_hint_pack_2",			11),

			betterUpgrade == null
				? new WheelPrize(PrizeType.HintPack6,		"ui/purchases/product_name_01",				string.Empty,													"WheelPrize_hint_pack_6",			1)
				: new WheelPrize(PrizeType.BetterUpgrade,	"ui/upgrades/" + betterUpgrade.SpriteName,	string.Empty,													betterUpgrade.TitleKey,				1),

			new WheelPrize(PrizeType.SmilePlus3,			"ui/wheel_prizes/smile_funny",				"+" + WheelHelper.GetMoneyPlusValue(PrizeType.SmilePlus3),		"WheelPrize_smile_plus_3",			11),
			new WheelPrize(PrizeType.SmileMinus3,			"ui/wheel_prizes/smile_upset",				"-" + WheelHelper.GetMoneyMinusValue(PrizeType.SmileMinus3),	"WheelPrize_smile_minus_3",			11),
			new WheelPrize(PrizeType.HintPack3,				"ui/purchases/product_name_04",				string.Empty,													"WheelPrize_hint_pack_3",			11),
		};
	}
}
