/*
 * Checks the inventory rules through static helpers: which upgrades conflict, which slot each
 * upgrade fits, how worn lenses and chips set the hint limits, and when worn pieces make up a set.
 * Each test starts from the state TestBase sets up, wears upgrades through the base's Wear, and
 * reads the outcome back from InventoryHelper. An upgrade placed in a slot is only returned once
 * UpgradesHelper has marked it purchased.
 */
using System;
using Xunit;

public class InventoryTests : TestBase
{
	[Theory]
	[InlineData(UpgradeType.AcademHat, UpgradeType.CatEars, true)]
	[InlineData(UpgradeType.SimCard, UpgradeType.SimCard, true)]
	[InlineData(UpgradeType.BlueOcular, UpgradeType.BlueGlasses, true)]
	[InlineData(UpgradeType.BlueOcular, UpgradeType.AcademHat, false)]
	[InlineData(UpgradeType.RedOcular, UpgradeType.BlackGlasses, false)]
	[InlineData(UpgradeType.BlueOcular, UpgradeType.SimCard, false)]
	[InlineData(UpgradeType.SimCard, UpgradeType.BigChip, false)]
	public void ConflictingUpgrades(UpgradeType a, UpgradeType b, bool conflicting)
	{
		// The pair is checked in both orders, so the conflict relation must be symmetric, and a
		// null partner never conflicts. From the rows: the same type twice (SimCard, SimCard)
		// conflicts, and BlueOcular conflicts with BlueGlasses but not with AcademHat.
		Assert.Equal(conflicting, InventoryHelper.IsConflicting(Get(a), Get(b)));
		Assert.Equal(conflicting, InventoryHelper.IsConflicting(Get(b), Get(a)));
		Assert.False(InventoryHelper.IsConflicting(Get(a), null));
	}

	[Fact]
	public void SlotsTakeTheirOwnUpgrades()
	{
		Assert.Equal(InventorySlotType.LensSlot, InventoryHelper.GetUncommonInventorySlot(Get(UpgradeType.LensTier2)));
		Assert.Equal(InventorySlotType.DragonTattooSlot, InventoryHelper.GetUncommonInventorySlot(Get(UpgradeType.DragonTattoo)));
		// An ordinary upgrade such as the hat has no special slot, so the lookup throws instead of
		// returning a default slot.
		Assert.Throws<ArgumentOutOfRangeException>(() => InventoryHelper.GetUncommonInventorySlot(Get(UpgradeType.AcademHat)));

		// Assert.Throws matches the exact type, so a misfit must throw SystemException itself and
		// not a subclass: a hat in the lens slot, a lens in a common slot, or a heart tattoo in
		// the like tattoo slot.
		Assert.Throws<SystemException>(() => InventoryHelper.SetActiveUpgrade(InventorySlotType.LensSlot, Get(UpgradeType.AcademHat)));
		Assert.Throws<SystemException>(() => InventoryHelper.SetActiveUpgrade(InventorySlotType.CommonSlot1, Get(UpgradeType.LensTier1)));
		Assert.Throws<SystemException>(() => InventoryHelper.SetActiveUpgrade(InventorySlotType.LikeTattooSlot, Get(UpgradeType.HeartTattoo)));

		// A worn upgrade counts only once bought; null empties the slot.
		InventoryHelper.SetActiveUpgrade(InventorySlotType.CommonSlot2, Get(UpgradeType.AcademHat));
		// The hat is stored in the slot but not yet bought, so the slot reads as empty.
		Assert.Null(InventoryHelper.GetActiveUpgrade(InventorySlotType.CommonSlot2));
		UpgradesHelper.SetUpgradePurchased(Get(UpgradeType.AcademHat), true);
		Assert.Same(Get(UpgradeType.AcademHat), InventoryHelper.GetActiveUpgrade(InventorySlotType.CommonSlot2));
		InventoryHelper.SetActiveUpgrade(InventorySlotType.CommonSlot2, null);
		Assert.Empty(InventoryHelper.GetActiveUpgrades());
	}

	[Theory]
	[InlineData(null, true, true, 0, 0, 0)]
	[InlineData(UpgradeType.LensTier1, true, true, 3, 0, 0)]
	[InlineData(UpgradeType.LensTier2, true, false, 2, 1, 0)]
	[InlineData(UpgradeType.LensTier2, false, true, 1, 2, 0)]
	[InlineData(UpgradeType.LensTier3, false, false, 1, 1, 1)]
	public void HintCapacityFollowsLensAndChips(UpgradeType? lens, bool smallChip, bool bigChip, int randomLetter, int firstAndLast, int removeRedundant)
	{
		if (lens != null)
			Wear(InventorySlotType.LensSlot, lens.Value);
		if (smallChip)
			Wear(InventorySlotType.CommonSlot1, UpgradeType.SmallChip);
		if (bigChip)
			Wear(InventorySlotType.CommonSlot2, UpgradeType.BigChip);

		// From the rows: LensTier2 with only the small chip gives 2 random letter and 1
		// first-and-last hint, while with only the big chip it gives 1 and 2. No lens with both
		// chips gives 0, so the chips add nothing without a lens.
		Assert.Equal(randomLetter, InventoryHelper.GetMaxActiveHintsCount(HintType.RandomLetter));
		Assert.Equal(firstAndLast, InventoryHelper.GetMaxActiveHintsCount(HintType.FirstAndLast));
		Assert.Equal(removeRedundant, InventoryHelper.GetMaxActiveHintsCount(HintType.RemoveRedundant));
	}

	[Fact]
	public void ActiveUpgradeSetNeedsEveryMemberWorn()
	{
		Assert.Null(InventoryHelper.GetActiveUpgradeSet());
		Wear(InventorySlotType.CommonSlot1, UpgradeType.SantaHat);
		Assert.Null(InventoryHelper.GetActiveUpgradeSet());
		Wear(InventorySlotType.CommonSlot2, UpgradeType.SantaMustache);
		Assert.Equal(UpgradeSetType.SantaSet, InventoryHelper.GetActiveUpgradeSet().Type);
		// Swapping the hat for the Chaplin one breaks the Santa set, and no set is active until
		// the Chaplin mustache completes the new one.
		Wear(InventorySlotType.CommonSlot1, UpgradeType.ChaplinHat);
		Assert.Null(InventoryHelper.GetActiveUpgradeSet());
		Wear(InventorySlotType.CommonSlot2, UpgradeType.ChaplinMustache);
		Assert.Equal(UpgradeSetType.ChaplinSet, InventoryHelper.GetActiveUpgradeSet().Type);
	}
}
