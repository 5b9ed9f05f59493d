/*
 * Plays Country's first question, FRANCE, into each result scene through the host and checks what
 * each scene grants and shows. Win adds exp, coins and unlocks; a draw strikes the wrong letters;
 * a loss charges coins and offers a video skip. It also checks the mind figure drawn on the main
 * menu. Answer opens the theme, closes the inventory, types the word with Put and checks it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ResultTests : HostDriver
{
	// Country's first question (FRANCE): open it, close help and inventory, put the letters, check.
	private string Answer(string word)
	{
		Theme();
		Run("back");
		Put(word);
		return Run("call ThemeGameSceneControlled.CheckAnswerAndOpenResultMenu");
	}

	[Fact]
	public void WinCountsExpAndCoinsAndOpensTheNewLevel()
	{
		ExpHelper.AddExp(500);
		Wear(InventorySlotType.CommonSlot1, UpgradeType.SantaHat); // +15% experience
		var screen = Answer("FRANCE");
		Assert.StartsWith("ResultScreenWin", screen);
		Assert.Matches(@"_addedExpText ""\d+""\n\s+_bonusExpText ""\d+""", screen);
		Assert.Contains("_moneyText \"0\"", screen); // the coins are still flying
		screen = Run("wait 3");
		// 500 earlier exp, plus 600 for the answer, plus 90 from the hat's 15% bonus on 600, gives
		// 1190, which is mind level 1.
		Assert.Contains("_currentExpText \"1190\"", screen); // 500 + 600 + 90
		Assert.DoesNotContain("_addedExpText", screen);
		Assert.Contains("_moneyText \"6\"", screen);
		Assert.Equal(1190, ExpHelper.GetExp());
		Assert.Equal(6, MoneyHelper.GetMoney());
		Assert.Contains("_messageText \"You have reached mind level 1!\"", screen);
		Assert.Contains("_txt \"x1\"", screen);
		// The range allows for the one random hint of any kind that a win may add.
		Assert.InRange(HintHelper.GetHintsCount(HintType.RandomLetter), 1, 2); // a theme win may add one hint of any kind
		// Each unlocked item shows its picture.
		Assert.Matches("^academ_hat blue_glasses product_name_0[789]$", string.Join(" ", Regex.Matches(screen, @"_imgProduct <(\w+)>").Select(m => m.Groups[1].Value)));
		// Two backs close the level-up dialogs before Next opens question 2.
		Assert.Contains("_levelNumber \"2\"", Run("back", "back", "call WinResultSceneController.Next"));
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void DrawStrikesTheWrongLetters()
	{
		var screen = Answer("FRNACE");
		Assert.StartsWith("ResultScreenDraw", screen);
		// Builds the typed word with "/" after each struck letter. FRNACE gives FRN/A/CE: only the
		// swapped N and A are out of place.
		var typed = string.Concat(Regex.Matches(screen, @"_letter ""(.)""\n.*\n(\s+_strikedLine)?").Select(m => m.Groups[1].Value + (m.Groups[2].Success ? "/" : "")));
		Assert.Equal("FRN/A/CE", typed);
		Assert.Contains("_currentExpText \"0\"", screen);
		Assert.Equal(0, ExpHelper.GetExp());
		Assert.Contains("_levelNumber \"2\"", Run("call DrawResultSceneController.Next"));
		Assert.Empty(_host.Errors);
	}

	// The exam's loss that the clover tattoo forgives: GameTests.ExamRightWrongAndOutOfTime.
	[Fact]
	public void LooseTakesCoinsAndSkipsForAVideo()
	{
		MoneyHelper.AddMoney(60);
		var screen = Answer("ECNARF");
		Assert.StartsWith("ResultScreenLoose", screen);
		// 60 coins minus 6 letters at half a coin each leaves 57.
		Assert.Contains("_moneyText \"57\"", screen); // half a coin per letter
		Assert.Equal(57, MoneyHelper.GetMoney());
		Assert.Contains("_buttonTextLine2 \"Try again\"", screen);
		// The skip is bought by confirming the video dialog. After that the button reads Next
		// question and the skip shows a countdown just under an hour.
		screen = Run("tap _skipButton", "call TwoButtonsDialogController.OnPositiveClicked");
		Assert.Contains("_buttonTextLine2 \"Next question\"", screen);
		Assert.Matches(@"_skipButton \[\d+ off\]\n\s+_skipText ""59:5\d""", screen);
		Assert.DoesNotContain("twoButton", Run("tap _skipButton"));
		Assert.DoesNotContain("twoButton", Run("call LooseResultSceneController.SkipLevelForVideo"));
		Assert.Contains("_levelNumber \"2\"", Run("call LooseResultSceneController.RestartOrExitOrContinue"));
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void MindShowsItsLevelMoodAndWornUpgrades()
	{
		// 114000 exp draws mind05. The angry mood shows as the Idle sad animation, and bought
		// items are not drawn until worn.
		ExpHelper.AddExp(114000); // level 5
		UpgradesHelper.SetUpgradePurchased(Get(UpgradeType.AcademHat), true);
		UpgradesHelper.SetUpgradePurchased(Get(UpgradeType.LikeTattoo), true);
		AnimSequenceHelper.SetCurrentMoodType(AnimMoodType.Angry);
		var screen = Start();
		Assert.Contains("mind05(Clone) anim=Idle sad slots: Body-1=Body-5, ArmL1-1=ArmL1-5, ArmL2-1=ArmL2-5,", screen);
		Assert.DoesNotContain("improvement_academic_hat", screen);
		Run("back", "call CommonScene.OpenInventory", "back");
		foreach (var title in new[] { "Academic hat", "Like tattoo" })
		{
			Click("InventoryDialogController.OnUpgradeItemClicked", title);
			Run("wait 1");
		}
		screen = Run("back");
		Assert.Contains("ArmL2-1=ArmL2-5 Tattoed", screen);
		Assert.Contains("improvement_academic_hat=", screen);
		// Samples 20 dumps 0.5 s apart and keeps each distinct animation and mouth pair. The mouth
		// stays (A) while the idle moves to Scratch or Muscle.
		var seen = Enumerable.Range(0, 20).Select(_ => Regex.Match(Run("wait 0.5"), @"mind05\(Clone\) anim=([^\n]+?) slots:.*Mouth  \(H\)=(Mouth \(.\))")).Select(m => m.Groups[1].Value + "/" + m.Groups[2].Value).Distinct().ToList();
		Assert.Contains("Idle sad/Mouth (A)", seen);
		Assert.All(seen, s => Assert.EndsWith("/Mouth (A)", s));
		Assert.Contains(seen, s => s.StartsWith("Scratch/") || s.StartsWith("Muscle/"));
		Assert.Empty(_host.Errors);
	}
}
