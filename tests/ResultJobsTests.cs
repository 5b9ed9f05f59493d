using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine.SceneManagement;
using Xunit;

public class ResultJobsTests : TestBase
{
	private readonly GameHost _host = new GameHost();

	private static MatchCollection Letters(string screen) => Regex.Matches(screen, @"_randomLetter\d\(Clone\) \[(\d+)\]\n\s+_text ""(.)""");

	// Taps the random letters spelling the word, each letter once.
	private string Put(string screen, string word)
	{
		foreach (char c in word)
			screen = _host.Run("tap " + Letters(screen).First(m => m.Groups[2].Value == c.ToString()).Groups[1].Value);
		return screen;
	}

	// Country's first question (FRANCE): open it, close help and inventory, put the letters, check.
	private string Answer(string word)
	{
		_host.Start(DataPath);
		_host.Run("call CommonScene.OpenLevelsScene");
		_host.Run("call LevelsSceneController.SetSelectedLevel 3");
		_host.Run("call LevelsSceneController.SetSelectedLevel 3");
		_host.Run("back");
		Put(_host.Run("back"), word);
		return _host.Run("call ThemeGameSceneControlled.CheckAnswerAndOpenResultMenu");
	}

	private static void Wear(UpgradeType type, InventorySlotType slot)
	{
		UpgradesHelper.SetUpgradePurchased(UpgradesContainer.GetUpgrade(type), true);
		InventoryHelper.SetActiveUpgrade(slot, UpgradesContainer.GetUpgrade(type));
	}

	[Fact]
	public void WinCountsExpAndCoinsAndOpensTheNewLevel()
	{
		ExpHelper.AddExp(500);
		Wear(UpgradeType.SantaHat, InventorySlotType.CommonSlot1); // +15% experience
		var screen = Answer("FRANCE");
		Assert.StartsWith("ResultScreenWin", screen);
		Assert.Matches(@"_addedExpText ""\d+""\n\s+_bonusExpText ""\d+""", screen);
		Assert.Contains("_moneyText \"0\"", screen); // the coins are still flying
		screen = _host.Run("wait 3");
		Assert.Contains("_currentExpText \"1190\"", screen); // 500 + 600 + 90
		Assert.DoesNotContain("_addedExpText", screen);
		Assert.Contains("_moneyText \"6\"", screen);
		Assert.Equal(1190, ExpHelper.GetExp());
		Assert.Equal(6, MoneyHelper.GetMoney());
		Assert.Contains("_messageText \"You have reached mind level 1!\"", screen);
		Assert.Contains("_txt \"x1\"", screen);
		Assert.InRange(HintHelper.GetHintsCount(HintType.RandomLetter), 1, 2); // a theme win may add one hint of any kind
		// The upgrade items show only their pictures, which have no placeholder art.
		var listed = SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<UnlockedProductItem>())
			.Where(i => i.Upgrade != null).Select(i => i.Upgrade.Type);
		Assert.Equal(new[] { UpgradeType.AcademHat, UpgradeType.BlueGlasses }, listed);
		_host.Run("back");
		_host.Run("back");
		Assert.Contains("_levelNumber \"2\"", _host.Run("call WinResultSceneController.Next"));
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void DrawStrikesTheWrongLetters()
	{
		var screen = Answer("FRNACE");
		Assert.StartsWith("ResultScreenDraw", screen);
		var typed = string.Concat(Regex.Matches(screen, @"_letter ""(.)""\n.*\n(\s+_strikedLine)?").Select(m => m.Groups[1].Value + (m.Groups[2].Success ? "/" : "")));
		Assert.Equal("FRN/A/CE", typed);
		Assert.Contains("_currentExpText \"0\"", screen);
		Assert.Equal(0, ExpHelper.GetExp());
		Assert.Contains("_levelNumber \"2\"", _host.Run("call DrawResultSceneController.Next"));
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void LooseTakesCoinsSkipsForAVideoAndContinuesTheExam()
	{
		MoneyHelper.AddMoney(60);
		Wear(UpgradeType.CloverTattoo, InventorySlotType.CloverTattooSlot);
		var screen = Answer("ECNARF");
		Assert.StartsWith("ResultScreenLoose", screen);
		Assert.Contains("_moneyText \"57\"", screen); // half a coin per letter
		Assert.Equal(57, MoneyHelper.GetMoney());
		Assert.Contains("_buttonTextLine2 \"Try again\"", screen);
		_host.Run("call LooseResultSceneController.SkipLevelForVideo");
		screen = _host.Run("call TwoButtonsDialogController.OnPositiveClicked");
		Assert.Contains("_buttonTextLine2 \"Next question\"", screen);
		Assert.Matches(@"_skipButton \[\d+ off\]\n\s+_skipText ""59:5\d""", screen);
		Assert.Contains("_levelNumber \"2\"", _host.Run("call LooseResultSceneController.RestartOrExitOrContinue"));

		// The exam with the clover tattoo: one wrong answer, then continue.
		_host.Run("back");
		_host.Run("call LevelsSceneController.SetSelectedLevel 1");
		_host.Run("call LevelsSceneController.SetSelectedLevel 1");
		_host.Run("call TwoButtonsDialogController.OnPositiveClicked");
		screen = _host.Run("back");
		// The answer is the question word the letters can spell; each word turned by one letter is wrong.
		var letters = string.Concat(Letters(screen).Select(m => m.Groups[2].Value));
		var answer = System.Enum.GetValues(typeof(QuestionType)).Cast<QuestionType>().SelectMany(QuestionsContainer.GetLevels)
			.Select(q => TextHelper.GetText(q.Words).Split('|')).First(w => string.Concat(w).Length == Regex.Matches(screen, "_answerLetter").Count
				&& string.Concat(w).All(c => string.Concat(w).Count(x => x == c) <= letters.Count(x => x == c)));
		Put(screen, string.Concat(answer.Select(w => w.Substring(1) + w[0])));
		screen = _host.Run("call ExamGameSceneController.CheckAnswerAndRedirectIfNeeded");
		Assert.StartsWith("ResultScreenLoose", screen);
		Assert.Matches(@"_txtNumber ""04:5\d""", screen);
		Assert.Contains("_buttonTextLine2 \"Continue\"", screen);
		screen = _host.Run("call LooseResultSceneController.RestartOrExitOrContinue");
		Assert.StartsWith("GameScreenExam", screen);
		Assert.Matches(@"_txtTimer ""04:5\d""", screen);
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void MindShowsItsLevelMoodAndWornUpgrades()
	{
		ExpHelper.AddExp(114000); // level 5
		UpgradesHelper.SetUpgradePurchased(UpgradesContainer.GetUpgrade(UpgradeType.AcademHat), true);
		UpgradesHelper.SetUpgradePurchased(UpgradesContainer.GetUpgrade(UpgradeType.LikeTattoo), true);
		AnimSequenceHelper.SetCurrentMoodType(AnimMoodType.Angry);
		var screen = _host.Start(DataPath);
		Assert.Contains("mind05(Clone) anim=Idle sad slots: Body-1=Body-5, ArmL1-1=ArmL1-5, ArmL2-1=ArmL2-5,", screen);
		Assert.DoesNotContain("improvement_academic_hat", screen);
		_host.Run("back");
		_host.Run("call CommonScene.OpenInventory");
		screen = _host.Run("back");
		foreach (var title in new[] { "Academic hat", "Like tattoo" })
		{
			_host.Run("call InventoryDialogController.OnUpgradeItemClicked " + Regex.Match(screen, "\"" + title + "\"\n.*\n\\s+_btn \\[(\\d+)\\]").Groups[1].Value);
			screen = _host.Run("wait 1");
		}
		screen = _host.Run("back");
		Assert.Contains("ArmL2-1=ArmL2-5 Tattoed", screen);
		Assert.Contains("improvement_academic_hat=", screen);
		var seen = Enumerable.Range(0, 20).Select(_ => Regex.Match(_host.Run("wait 0.5"), @"mind05\(Clone\) anim=([^\n]+?) slots:.*Mouth  \(H\)=(Mouth \(.\))")).Select(m => m.Groups[1].Value + "/" + m.Groups[2].Value).Distinct().ToList();
		Assert.Contains("Idle sad/Mouth (A)", seen);
		Assert.All(seen, s => Assert.EndsWith("/Mouth (A)", s));
		Assert.Contains(seen, s => s.StartsWith("Scratch/") || s.StartsWith("Muscle/"));
		Assert.Empty(_host.Errors);
	}
}
