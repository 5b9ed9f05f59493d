using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game scenes (hints, open word, share, exam), played through the host.
public class GameTests : HostDriver
{
	[Fact]
	public void HintsFromTheLensAndTheVisor()
	{
		Wear(InventorySlotType.LensSlot, UpgradeType.LensTier3);
		Wear(InventorySlotType.CommonSlot1, UpgradeType.OcularVisor);
		var hints = (HintType[])Enum.GetValues(typeof(HintType));
		foreach (var t in hints) HintHelper.SetHintsCount(t, 2);
		Theme();
		for (int i = 1; i <= 3; i++) Run("call InventoryDialogController.OnHintItemClicked _btnTake#" + i);
		Assert.All(hints, t => Assert.Equal(1, InventoryHelper.GetActiveHintCount(t)));
		// FRANCE: the visor opens letters 2 and 4 and hides 5 of the 14 extra letters.
		var screen = Run("back", "back");
		Assert.Equal("_R_N__", Word(screen));
		Assert.Equal(13, Letters(screen).Count);

		Assert.Equal(3, Word(Run("call ThemeGameSceneControlled.OnRandomLetterHintClicked")).Count(char.IsLetter));
		Assert.Matches("^FR.N.E$", Word(Run("call ThemeGameSceneControlled.OnFirstAndLastHintClicked")));
		screen = Run("call ThemeGameSceneControlled.OnRemoveRedundantHintClicked");
		var left = Letters(screen).Select(m => m.Groups[2].Value).ToList();
		Assert.Equal("FRANCE", Word(screen).Replace("_", Assert.Single(left)));
		// Opened letters are locked: a tap does not take them out.
		Assert.StartsWith("F", Word(Run("tap _answerLetter(Clone)")));
		Assert.All(hints, t => Assert.Equal((1, 0), (HintHelper.GetHintsCount(t), InventoryHelper.GetActiveHintCount(t))));

		// Mistake: a hint with none loaded.
		Assert.Contains("text \"You have no hints of this kind\"", Run("call ThemeGameSceneControlled.OnRandomLetterHintClicked"));
		Assert.Equal(1, HintHelper.GetHintsCount(HintType.RandomLetter));
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void OpenTheWordForAVideo()
	{
		Theme();
		Run("back", "back", "tap _randomLetter2(Clone)", "tap _openWordButton");
		var screen = Run("call TwoButtonsDialogController.OnPositiveClicked");
		Assert.Equal("FRANCE", Word(screen));
		Assert.Contains("_openWordButton [1 off]\n  _openWordText \"59:5", screen);
		// Locked for an hour: neither a tap nor its handler asks again.
		Assert.DoesNotContain("twoButton", Run("tap _openWordButton"));
		Assert.DoesNotContain("twoButton", Run("call ThemeGameSceneControlled.WatchVideoToOpenWord"));
		Assert.InRange(DateTime.UtcNow - PrefsHelper.GetTime("open_word_time"), TimeSpan.Zero, TimeSpan.FromMinutes(1));
		// Leaving the question frees its picture.
		var picture = ((Image)Field("_imgQuestion")).sprite.texture;
		Assert.StartsWith("ResultScreenWin", Run("call ThemeGameSceneControlled.CheckAnswerAndOpenResultMenu"));
		Assert.True(picture == null);
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void CountdownEndsWithNoListener()
	{
		Theme();
		new GameObject("timer", typeof(Text), typeof(CountdownTimer)).GetComponent<CountdownTimer>().Setup(DateTime.UtcNow.Ticks, 0);
		Run("wait 1");
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void ShareTheQuestion()
	{
		Theme();
		Run("back", "back", "call ThemeGameSceneControlled.ShareScreenshot");
		TextWriter stdout = Console.Out, shared = new StringWriter();
		Console.SetOut(shared);
		try { Run("call TwoButtonsDialogController.OnPositiveClicked"); }
		finally { Console.SetOut(stdout); }
		Assert.StartsWith("share: Help me guess this picture from the theme \"Countries\"!", shared.ToString());
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void ExamRightWrongAndOutOfTime()
	{
		MoneyHelper.AddMoney(50);
		Wear(InventorySlotType.CommonSlot1, UpgradeType.SimCard);
		Wear(InventorySlotType.YinYangTattooSlot, UpgradeType.YinYangTattoo);
		Wear(InventorySlotType.CloverTattooSlot, UpgradeType.CloverTattoo);
		Start();
		Run("call CommonScene.OpenLevelsScene", "call LevelsSceneController.SetSelectedLevel Exam", "call LevelsSceneController.SetSelectedLevel Exam",
			"call TwoButtonsDialogController.OnPositiveClicked", "back");
		// 5 minutes, 2.5 more for the SIM card, 1 more for the yin-yang tattoo.
		Assert.Contains("_txtTimer \"08:2", Run("back"));

		Put(Answer());
		var screen = Run("call ExamGameSceneController.CheckAnswerAndRedirectIfNeeded");
		Assert.StartsWith("GameScreenExam", screen);
		Assert.Contains("anim=Happy", screen);
		Assert.DoesNotMatch("[A-Z]", Word(screen));

		// Wrong in every place: the loss, which the clover forgives once; the exam goes on with the time left.
		var answer = Answer();
		Put(answer.Substring(1) + answer[0]);
		screen = Run("call ExamGameSceneController.CheckAnswerAndRedirectIfNeeded");
		Assert.StartsWith("ResultScreenLoose", screen);
		var time = Regex.Match(screen, "_buttonTextLine2 \"Continue\"\n  _txtNumber (\"08:\\d\\d\")");
		Assert.True(time.Success, screen);
		screen = Run("call LooseResultSceneController.RestartOrExitOrContinue");
		Assert.StartsWith("GameScreenExam", screen);
		Assert.Contains("_txtTimer " + time.Groups[1].Value, screen);

		screen = Run("wait 510");
		Assert.StartsWith("ResultScreenDraw", screen);
		Assert.Contains("\"Almost! The exam is not passed this time\"", screen);
		Assert.Empty(_host.Errors);
	}

	// The answer slots, '_' where empty.
	private static string Word(string screen) => string.Concat(Regex.Matches(screen, "_answerLetter\\(Clone\\) \\[\\d+\\]\\n(?:\\s+_text \"(.)\")?")
		.Select(m => m.Groups[1].Success ? m.Groups[1].Value : "_"));

	// The answer a player reads off the question's picture, which the screen does not show.
	private static string Answer() => string.Concat((IEnumerable<string>)Field("_localizedWords"));

	// A field of the question's scene controller.
	private static object Field(string name) => typeof(GameSceneController)
		.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)
		.GetValue(SceneManager.GetActiveScene().GetRootGameObjects().Select(r => r.GetComponent<GameSceneController>()).First(c => c != null));
}
