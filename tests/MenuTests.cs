/*
 * Drives the game through the host's text commands and checks the screen dumps they return. It
 * covers a theme question from letter input to its result scene and back to the level menu, main
 * menu progress and language-dependent buttons, theme selection, the exam fee, and the order in
 * which back closes things. Scene takes the scene name from a dump's first line. PutAnswer and
 * Back read _screen, the latest dump, so they only work after a command has refreshed it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests : HostDriver
{
	private static string Scene(string screen) => screen.Split('\n')[0];

	// Puts the answer's letters, a wrong one in each of the first `wrong` slots, then takes the first
	// slot's letter out and puts it back.
	private void PutAnswer(string answer, int wrong)
	{
		// The dump from before any tap is kept, so the slot lookup below still sees the original
		// layout.
		var screen = _screen;
		// Each letter button becomes a pair: its tap target (group 1) and its letter (group 2).
		var pool = Letters(screen).Select(m => (n: m.Groups[1].Value, c: m.Groups[2].Value[0])).ToList();
		var picks = new string[answer.Length];
		for (int i = answer.Length - 1; i >= 0; i--)
		{
			// Slots at index wrong and above take the matching letter, and the first wrong slots
			// take any letter that differs from the answer's. Each pick is removed so no button is
			// used twice. Example: FRANCE with wrong 2 puts A, N, C, E in slots 2 to 5 and two
			// letters other than F and R in slots 0 and 1. First throws if no button fits.
			var pick = pool.First(p => (p.c == answer[i]) == (i >= wrong));
			pool.Remove(pick);
			picks[i] = pick.n;
		}
		foreach (var n in picks) Run("tap " + n);
		var slot = Regex.Match(screen, @"_answerLetter\(Clone\) \[(\d+)\]").Groups[1].Value;
		// Tapping a filled answer slot empties it back to its underscore, and tapping the same
		// letter again fills that slot.
		Assert.Matches(@"_answerLetter\(Clone\) \[" + slot + @"\]\n\s+_underscore", Run("tap " + slot));
		Assert.Matches(@"_answerLetter\(Clone\) \[" + slot + @"\]\n\s+_text", Run("tap " + picks[0]));
	}

	// Presses back until the scene changes; returns the new scene.
	private string Back()
	{
		var scene = Scene(_screen);
		// At most five backs, so a scene that never leaves returns its own name instead of looping
		// forever.
		for (int i = 0; i < 5 && Scene(_screen) == scene; i++) Run("back");
		return Scene(_screen);
	}

	/// <summary>
	/// With FRANCE: no wrong letters wins, moving Country to question 2 at 33%. Two wrong letters
	/// draw and still advance. Three wrong letters lose, leaving question 1 at 0%.
	/// </summary>
	[Theory]
	[InlineData(0, "ResultScreenWin", "2", "33%")]
	[InlineData(2, "ResultScreenDraw", "2", "33%")]
	[InlineData(3, "ResultScreenLoose", "1", "0%")]
	public void ThemeQuestionEndsByWrongLetters(int wrong, string result, string next, string progress)
	{
		Assert.Contains("_levelNumber \"1\"", Theme());
		Run("back"); // the inventory
		PutAnswer("FRANCE", wrong);
		Assert.Equal(result, Scene(Run("call ThemeGameSceneControlled.CheckAnswerAndOpenResultMenu", "wait 3")));
		// The result scene's back action: the level menu, its tile showing the progress.
		Assert.Equal("LevelMenu", Back());
		Assert.Contains("Country [3]\n    text_progress \"" + progress + "\"", _screen);
		Assert.Contains("_levelNumber \"" + next + "\"", OpenCountry());
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void MainMenuShowsProgressAndHelpOnce()
	{
		// 3500 exp is level 1, shown against the next level's 6000. Since level 1 starts at 1000
		// (ProgressTests), (3500 - 1000) / (6000 - 1000) gives 50%.
		ExpHelper.AddExp(3500);
		var screen = Start();
		Assert.Contains("_levelText \"Level 1\"", screen);
		Assert.Contains("_currentExpText \"3500\"", screen);
		Assert.Contains("_nextLevelExpText \"/6000\"", screen);
		Assert.Contains("_progressPercentText \"50%\"", screen);
		Assert.Equal(10, Regex.Matches(screen, @"_progressItem(\(Clone\))? <_progressItem>").Count);
		Assert.Equal(20, Regex.Matches(screen, @"_progressItemBack(\(Clone\))? <_progressItemBack>").Count);
		Assert.Contains("_fbButton [", screen);
		Assert.DoesNotContain("_vkButton", screen);
		Assert.Contains("mainMenuScreenHelp(Clone)", screen);

		// With a Russian locale the other social button shows, and the help does not reappear
		// because it was already shown at the first start.
		Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
		screen = Start();
		Assert.Contains("_vkButton [", screen);
		Assert.DoesNotContain("_fbButton", screen);
		Assert.DoesNotContain("mainMenuScreenHelp", screen);
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void LevelMenuStartsTheSelectedTheme()
	{
		Start();
		Run("call CommonScene.OpenLevelsScene");
		Assert.Contains("text \"Choose a theme first\"", Run("call LevelsSceneController.PlaySelectedLevel"));
		// The first select of a theme only marks its tile, and selecting the same theme again
		// starts it.
		var screen = Run("call LevelsSceneController.SetSelectedLevel Country");
		Assert.Equal("LevelMenu", Scene(screen));
		Assert.Contains("Country [3]\n    checked_image", screen);
		screen = Run("call LevelsSceneController.SetSelectedLevel Country");
		Assert.Equal("GameScreenTheme", Scene(screen));
		Assert.Contains("questionType <CountrySprite>", screen);
		Assert.Contains("_levelNumber \"1\"", screen);
		// The tile's progress after a solved question: ThemeQuestionEndsByWrongLetters.

		// The roulette opens a game in one of these one-frame waits: the screen shows it after its first frame.
		Run("call CommonScene.OpenLevelsScene", "call LevelsSceneController.PlayRandomLevel");
		// Polls up to 150 waits of 0.03 s, about 4.5 s, for the roulette to leave the level menu.
		for (int i = 0; i < 150 && Scene(_screen) == "LevelMenu"; i++) Run("wait 0.03");
		Assert.Equal("GameScreenTheme", Scene(_screen));
		Assert.NotEmpty(Letters(_screen));

		// Setting Logic's stored progress to 3 marks the theme as done, so selecting it twice
		// shows a notice and stays in the menu.
		PrefHashedValContainer.GetInt(QuestionType.Logic.GetPrefKey()).Value = 3;
		Run("call CommonScene.OpenLevelsScene");
		screen = Run("call LevelsSceneController.SetSelectedLevel Logic", "call LevelsSceneController.SetSelectedLevel Logic");
		Assert.Equal("LevelMenu", Scene(screen));
		Assert.Contains("Logic [2]\n    checked_image <checked_image>\n    text_progress \"100%\"", screen);
		Assert.Contains("\"Theme completed\"", screen);
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void ExamEntryCostsFiftyCoins()
	{
		// With 49 coins the exam is refused and nothing is taken. At 50 a confirmation is asked
		// first, and the coins go only after the positive click.
		MoneyHelper.AddMoney(49);
		Start();
		Run("call CommonScene.OpenLevelsScene");
		var screen = Run("call LevelsSceneController.SetSelectedLevel Exam", "call LevelsSceneController.SetSelectedLevel Exam");
		Assert.Contains("text \"You need 50 coins to take the exam\"", screen);
		Assert.Equal(49, MoneyHelper.GetMoney());

		MoneyHelper.AddMoney(1);
		screen = Run("call LevelsSceneController.SetSelectedLevel Exam");
		Assert.Contains("\"The exam costs 50 coins. Start it now?\"", screen);
		Assert.Equal(50, MoneyHelper.GetMoney());
		Assert.Equal("GameScreenExam", Scene(Run("call TwoButtonsDialogController.OnPositiveClicked")));
		Assert.Equal(0, MoneyHelper.GetMoney());
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void BackClosesHelpThenDialogThenLeavesTheScene()
	{
		Start();
		// With the first-time help still up, one back closes the help while the settings dialog
		// stays open.
		var screen = Run("call CommonScene.OpenSettings", "back");
		Assert.DoesNotContain("mainMenuScreenHelp", screen);
		Assert.Contains("settings(Clone)", screen);
		Assert.DoesNotContain("settings(Clone)", Run("back"));
		Assert.False(_host.Quit);

		Run("call CommonScene.OpenLevelsScene");
		Assert.Equal("MainMenu", Back());
		Run("call CommonScene.OpenLevelsScene");
		OpenCountry();
		Assert.Equal("LevelMenu", Back());
		MoneyHelper.AddMoney(50);
		// From the exam as well, back leads to the level menu rather than the main menu.
		Run("call LevelsSceneController.SetSelectedLevel Exam", "call LevelsSceneController.SetSelectedLevel Exam", "call TwoButtonsDialogController.OnPositiveClicked");
		Assert.Equal("LevelMenu", Back());
		// The result scenes' back action: ThemeQuestionEndsByWrongLetters.
		Assert.Equal("MainMenu", Back());
		// Back on the main menu with nothing open quits the host.
		Run("back");
		Assert.True(_host.Quit);
		Assert.Empty(_host.Errors);
	}
}
