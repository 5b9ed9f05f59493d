/*
 * Seeds player state through the game's helpers (experience, coins, purchases, hints), starts the
 * host, then drives the dialogs with Run and Click. Each test then checks two things: the helper
 * state the clicks changed, and the rendered text in _screen, where Row returns a regex match
 * whose third group holds a row's status text. Every test ends by requiring that the host logged
 * no errors.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The upgrade shop, the premium shop, the inventory and the wheel, played through the host.
public class ShopTests : HostDriver
{
	/// <summary>
	/// Total of the three hint types, so a prize or purchase can be checked without knowing which
	/// type it added.
	/// </summary>
	private static int Hints() => HintHelper.GetHintsCount(HintType.RandomLetter) + HintHelper.GetHintsCount(HintType.FirstAndLast) + HintHelper.GetHintsCount(HintType.RemoveRedundant);

	[Fact]
	public void UpgradeShop()
	{
		ExpHelper.AddExp(1000); // level 1 unlocks the academic hat (10) and the blue glasses (20)
		// With 25 coins the 10-coin hat leaves 15, which is below the 20 the blue glasses cost.
		MoneyHelper.AddMoney(25);
		Start();
		Run("back", "call CommonScene.OpenGameShop");

		Click("UpgradesShopDialogController.OnItemClicked", "Academic hat");
		Assert.Equal(15, MoneyHelper.GetMoney());
		Assert.True(UpgradesHelper.IsPurchased(Get(UpgradeType.AcademHat)));
		Assert.Contains("_moneyText \"15\"", _screen);
		Assert.Equal("Bought", Row("Academic hat").Groups[3].Value);

		// The glasses are refused for price and the cat ears for level, and neither refusal may
		// take coins.
		Assert.Contains("\"Not enough coins\"", Click("UpgradesShopDialogController.OnItemClicked", "Blue glasses"));
		Assert.Contains("\"Unlocks at mind level 2\"", Click("UpgradesShopDialogController.OnItemClicked", "Cat ears"));
		Assert.Equal(15, MoneyHelper.GetMoney());
		Assert.False(UpgradesHelper.IsPurchased(Get(UpgradeType.BlueGlasses)));

		// A hint purchase opens a confirmation dialog, and the hint is only added once the
		// positive button is pressed.
		Click("UpgradesShopDialogController.OnItemClicked", "Random letter");
		Run("call TwoButtonsDialogController.OnPositiveClicked");
		Assert.Equal(1, HintHelper.GetHintsCount(HintType.RandomLetter));
		Assert.Equal(" off", Row("Random letter").Groups[2].Value);
		// After the purchase the row shows a mm:ss text, which must read 59:5 followed by one
		// digit.
		Assert.Matches("^59:5\\d$", Row("Random letter").Groups[3].Value);
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void PremiumShop()
	{
		Start();
		Run("back", "call CommonScene.OpenPremShop");

		// TestBase turns Billing.PaysForTests off, so a paid item must fail and grant neither
		// premium nor hints.
		Assert.Contains("\"Purchase failed: ", Click("PurchaseShopDialogController.OnItemClicked", "Premium"));
		Assert.False(VipPremHelper.IsPremActive());
		Assert.Equal(0, Hints());
		// Formatting through float.ToString keeps the expected price in the same culture format as
		// the screen.
		Assert.Equal(9.99f.ToString(), Row("Premium").Groups[3].Value);

		// Unlike Premium, this single click adds one First and last hint, with no confirmation
		// step.
		Click("PurchaseShopDialogController.OnItemClicked", "First and last");
		Assert.Equal(1, HintHelper.GetHintsCount(HintType.FirstAndLast));
		Assert.Equal(" off", Row("First and last").Groups[2].Value);
		Assert.Matches("^59:5\\d$", Row("First and last").Groups[3].Value);
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void Inventory()
	{
		ExpHelper.AddExp(114000); // level 5: the like tattoo; the 3D glasses of level 6 show locked
		// The blue glasses are left unbought, so wearing them must be refused below.
		foreach (var type in new[] { UpgradeType.LensTier1, UpgradeType.LikeTattoo, UpgradeType.AcademHat })
			UpgradesHelper.SetUpgradePurchased(Get(type), true);
		// Two hints, so loading one into the lens leaves x1 in the inventory and x1 in the lens.
		HintHelper.AddHintsCount(HintType.RandomLetter, 2);
		Start();
		Run("back", "call CommonScene.OpenInventory", "back");
		const string Wear = "InventoryDialogController.OnUpgradeItemClicked", Load = "InventoryDialogController.OnHintItemClicked";

		// No lens is worn yet, so there is nowhere to load the hint.
		Assert.Contains("\"Put on a lens that can hold this hint\"", Click(Load, "Random letter"));
		Assert.Contains("\"This item is not unlocked yet\"", Click(Wear, "3D glasses"));
		Assert.Contains("\"Buy this item in the shop first\"", Click(Wear, "Blue glasses"));

		Click(Wear, "Santa hat");
		Click(Wear, "Santa beard");
		Assert.Contains("_txtSetName \"Santa set\"", _screen);
		Assert.Contains("<color=#FFD900FF>Santa set: +5% experience and +10% coins</color>", _screen);
		Click(Wear, "Academic hat"); // conflicts with the Santa hat and takes its slot
		Assert.Matches("_slot1\\n[^\"]*\"Academic hat\"", _screen);
		Assert.Matches("_slot2\\n[^\"]*\"Santa beard\"", _screen);
		Assert.DoesNotContain("Santa set", _screen);

		Click(Wear, "Glass lens");
		Click(Load, "Random letter");
		Assert.Equal("Full", Row("Random letter").Groups[3].Value);
		Assert.Matches("\"Random letter\"\\n.*\\n\\s+_txtCount \"x1\"", _screen);
		Assert.Matches("_randomLetterHintLensInventorySlot\\n\\s+_txtCount \"x1\"", _screen);
		Click(Wear, "Like tattoo");
		Assert.Equal("Tattooed", Row("Like tattoo").Groups[3].Value);
		Assert.Contains("Removes 1 extra letter\\n", _screen);

		// Emptying slot 2 removes the beard, while the other worn items checked below must stay in
		// place.
		Run("call InventoryDialogController.OnUpgradeSlotClicked _slot2");
		Assert.DoesNotMatch("_slot2\\n[^\"]*\"Santa beard\"", _screen);
		Assert.Null(InventoryHelper.GetActiveUpgrade(InventorySlotType.CommonSlot2));
		Assert.Same(Get(UpgradeType.AcademHat), InventoryHelper.GetActiveUpgrade(InventorySlotType.CommonSlot1));
		Assert.Same(Get(UpgradeType.LensTier1), InventoryHelper.GetActiveUpgrade(InventorySlotType.LensSlot));
		Assert.Same(Get(UpgradeType.LikeTattoo), InventoryHelper.GetActiveUpgrade(InventorySlotType.LikeTattooSlot));
		Assert.Equal(1, InventoryHelper.GetActiveHintCount(HintType.RandomLetter));
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void Wheel()
	{
		MoneyHelper.AddMoney(100);
		Start();
		// Each of the twelve sectors shows its picture.
		Assert.Equal(12, Regex.Matches(Run("back", "call CommonScene.OpenWheelDialog"), @"_wheelItem\(Clone\)\n\s+_img <\w+>").Count);
		Run("call WheelDialogController.TryTurnWheel", "wait 12");

		// The prize shown is the one applied: coins won or lost, a hint pack, or else the gold lens or premium (at
		// level 0 every unlocked upgrade is free, so owned, and no better upgrade is offered).
		var prize = Regex.Match(_screen, "_prizeDescriptionText \"([^\"]+)\"").Groups[1].Value;
		// Adds every number in the prize text, so a text holding 2 and 3 gives n = 5.
		int n = Regex.Matches(prize, "\\d+").Sum(m => int.Parse(m.Value));
		// The 100 starting coins are the baseline for a coin win or loss.
		if (prize.EndsWith("coins!")) Assert.Equal(100 + n, MoneyHelper.GetMoney());
		else if (prize.Contains("lose")) Assert.Equal(100 - n, MoneyHelper.GetMoney());
		else if (prize.StartsWith("Hint pack")) Assert.Equal(n, Hints());
		else Assert.True(prize == "Premium is yours!" ? VipPremHelper.IsPremActive() : UpgradesHelper.IsPurchased(Get(UpgradeType.LensTier3)), prize);
		// The first turn uses up the free turn.
		Assert.False(WheelHelper.TurnEnabledForFree());

		// The second turn needs the dialog to be confirmed, and afterwards the video turn is used
		// up too.
		Run("call WheelDialogController.TryTurnWheel", "call TwoButtonsDialogController.OnPositiveClicked", "wait 12");
		Assert.False(WheelHelper.TurnEnabledForVideo());
		Assert.Matches("_turnButtonTexture \\[\\d+\\] <_watchLockedSprite>", _screen);
		// With both turns spent, the button shows a countdown starting at 11:59.
		Assert.Matches("_turnButtonText \"11:59:\\d\\d\"", _screen);
		Assert.Contains("\"The wheel is resting. Come back later!\"", Run("call WheelDialogController.TryTurnWheel"));
		Assert.Empty(_host.Errors);
	}
}
