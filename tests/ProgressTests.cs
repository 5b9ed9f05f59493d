/*
 * Checks the pure progress rules: mind level from experience, comparing typed words against an
 * answer, unlocking upgrades by level or by purchase, the twelve-hour wheel lock, and hint grants
 * from VIP and premium. Each test calls static helpers on the state TestBase sets up. AssertHints
 * is shared with PurchaseTests.
 */
using System;
using Xunit;

public class ProgressTests : TestBase
{
	/// <summary>
	/// 30000 exp at a progress of 6000/35000 fits level 3 starting at 24000 and level 4 at 59000.
	/// At the top row there is no next level and progress is 1.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 1, 0f)]
	[InlineData(1000, 1, 2, 0f)]
	[InlineData(30000, 3, 4, 6000f / 35000f)]
	[InlineData(1064000, 10, null, 1f)]
	public void MindLevelFollowsExp(int exp, int level, int? nextLevel, float progress)
	{
		ExpHelper.AddExp(exp);

		Assert.Equal(level, MindLevelHelper.GetCurrentLevel().Number);
		Assert.Equal(nextLevel, MindLevelHelper.GetNextLevel()?.Number);
		Assert.Equal(progress, MindLevelHelper.GetProgress(), 4);
		Assert.Equal(nextLevel == null, MindLevelHelper.IsTopLevel());
	}

	/// <summary>
	/// The count is per position plus any difference in length. CLOKC has two swapped letters,
	/// which count as 2, and CLO lacks 2. XXX|XXX in any order gives JOHN 3+1 and SMITH 3+2, so 9.
	/// SMITH|JOHN in fixed order gives 5+5, so 10. Shift 1 is the word rotation that lines the two
	/// lists up.
	/// </summary>
	[Theory]
	[InlineData("CLOKC", "CLOCK", false, 2, 0)]
	[InlineData("CLO", "CLOCK", false, 2, 0)]
	[InlineData("JOHN|SMITH", "JOHN|SMITH", true, 0, 0)]
	[InlineData("SMITH|JOHN", "JOHN|SMITH", true, 0, 1)]
	[InlineData("SMITH|JOHN", "JOHN|SMITH", false, 10, 1)]
	[InlineData("XXX|XXX", "JOHN|SMITH", true, 9, 0)]
	public void AnswerDiffCount(string input, string correct, bool anyOrder, int diffCount, int shift)
	{
		string[] inputWords = input.Split('|'), correctWords = correct.Split('|');

		Assert.Equal(diffCount, inputWords.GetDiffCount(correctWords, anyOrder));
		Assert.Equal(shift, StringUtils.GetMinDiffShift(inputWords, correctWords));
	}

	[Fact]
	public void UpgradesUnlockByLevelAndBoughtLensesStayUnlocked()
	{
		Upgrade hat = UpgradesContainer.GetUpgrade(UpgradeType.AcademHat), lens = UpgradesContainer.GetUpgrade(UpgradeType.LensTier3);
		// SantaHat is unlocked from the start. The hat is locked but listed as a next-level
		// unlock, and CatEars is not listed at all.
		Assert.True(UpgradesHelper.IsUnlocked(UpgradesContainer.GetUpgrade(UpgradeType.SantaHat)));
		Assert.False(UpgradesHelper.IsUnlocked(hat));
		Assert.Contains(hat, UpgradesHelper.GetUnlockedUpgradesAndNextLevel());
		Assert.DoesNotContain(UpgradesContainer.GetUpgrade(UpgradeType.CatEars), UpgradesHelper.GetUnlockedUpgradesAndNextLevel());

		// 1000 exp reaches level 1, which unlocks the hat.
		ExpHelper.AddExp(1000);
		Assert.True(UpgradesHelper.IsUnlocked(hat));

		// A lens bought before lenses were tied to levels stays unlocked.
		Assert.False(UpgradesHelper.IsUnlocked(lens));
		UpgradesHelper.SetUpgradePurchased(lens, true);
		Assert.True(UpgradesHelper.IsUnlocked(lens));
		Assert.Contains(lens, UpgradesHelper.GetUnlockedUpgradesAndNextLevel());
	}

	[Fact]
	public void WheelSpinsLockForTwelveHours()
	{
		Assert.True(WheelHelper.TurnEnabledForFree());
		WheelHelper.SetUsedForFree();
		Assert.False(WheelHelper.TurnEnabledForFree());
		Assert.True(WheelHelper.TurnEnabledForVideo());
		WheelHelper.SetUsedForVideo();
		Assert.False(WheelHelper.TurnEnabledForVideo());

		// Only the free spin's time is moved back past twelve hours. The video spin keeps its own
		// time and stays locked.
		PrefsHelper.SetTime("wheel_used_free_time", DateTime.UtcNow.AddHours(-12.1));
		Assert.True(WheelHelper.TurnEnabledForFree());
		Assert.False(WheelHelper.TurnEnabledForVideo());
	}

	[Fact]
	public void VipAndPremGrantHintsOnce()
	{
		VipPremHelper.SetPremActive(true);
		// Premium alone gives 30/20/40, and VIP adds 10/10/30 on top.
		AssertHints(30, 20, 40);
		VipPremHelper.SetVipActive(true);
		AssertHints(40, 30, 70);
		Assert.True(VipPremHelper.IsPremActive() && VipPremHelper.IsVipActive());

		VipPremHelper.SetPremActive(false);
		VipPremHelper.SetVipActive(false);
		Assert.False(VipPremHelper.IsPremActive() || VipPremHelper.IsVipActive());
		// Switching both off and on again adds nothing, so each grant is given once.
		VipPremHelper.SetPremActive(true);
		VipPremHelper.SetVipActive(true);
		AssertHints(40, 30, 70);
	}

	internal static void AssertHints(int randomLetter, int firstAndLast, int removeRedundant)
	{
		Assert.Equal(randomLetter, HintHelper.GetHintsCount(HintType.RandomLetter));
		Assert.Equal(firstAndLast, HintHelper.GetHintsCount(HintType.FirstAndLast));
		Assert.Equal(removeRedundant, HintHelper.GetHintsCount(HintType.RemoveRedundant));
	}
}
