/*
 * Drives the settings dialog and main menu through the host. It checks that toggles persist across
 * restarts with music and reminders following them, the language switch, saving, loading and
 * resetting progress, purchase restore, and the rate and social links printed to the console. It
 * also checks that stored values whose hash is missing or stale are rejected. OpenSettings starts
 * the game, closes the first-time help and opens the dialog. Count counts literal occurrences in a
 * dump.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class SettingsTests : HostDriver
{
	// The main menu with its first-time help closed, then the settings dialog.
	private string OpenSettings()
	{
		Start();
		return Run("back", "call CommonScene.OpenSettings");
	}

	/// <summary>
	/// Regex.Escape makes brackets and dots in the text match literally.
	/// </summary>
	private static int Count(string screen, string text) => Regex.Matches(screen, Regex.Escape(text)).Count;

	[Fact]
	public void SettingsTogglesAreKept()
	{
		var screen = OpenSettings();
		// Defaults: all three toggles on, music playing and two reminders scheduled.
		Assert.Equal(3, Count(screen, "_image <_checkedSprite>"));
		Assert.Equal(3, Count(screen, " on\""));
		var music = MusicPlayer.Instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal(2, NPBinding.NotificationService.ScheduledNotifications.Count);
		screen = Run("tap _soundBtn", "tap _musicBtn", "tap _notificationBtn");
		Assert.Equal(3, Count(screen, "_image <_uncheckedSprite>"));
		Assert.Contains("\"Sound off\"", screen);
		Assert.Contains("\"Music off\"", screen);
		Assert.Contains("\"Notifications off\"", screen);
		Assert.False(music.isPlaying);
		Assert.Empty(NPBinding.NotificationService.ScheduledNotifications);

		// Reopened after a restart of the game, its help already shown.
		Start();
		screen = Run("call CommonScene.OpenSettings");
		Assert.Equal(3, Count(screen, "_image <_uncheckedSprite>"));
		Assert.Contains("_versionText \"v" + Application.version + "\"", screen);
		// Each read defaults to true, so this passes only if all three were stored as false.
		Assert.False(PrefsHelper.GetBool(SoundPlayer.PrefName, true) || PrefsHelper.GetBool(MusicPlayer.PrefName, true) || PrefsHelper.GetBool(NotificationHelper.PrefName, true));
		Assert.False(MusicPlayer.Instance.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(NPBinding.NotificationService.ScheduledNotifications);
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void LanguageSwitchesEveryText()
	{
		OpenSettings();
		var screen = Run("call LanguageSwitcher.ChangeLanguage");
		Assert.Contains("_levelText \"Уровень 0\"", screen);
		Assert.Contains("_currentLanguageText \"RU\"", screen);
		Assert.Equal("ru", PrefsHelper.GetString(LocaleHelper.PrefLocale, ""));
		// Every text but the version and the language names is in Cyrillic.
		var latin = Regex.Matches(screen, "\"([^\"]*)\"").Select(m => m.Groups[1].Value).Where(t => Regex.IsMatch(t, "[A-Za-z]"));
		Assert.Equal(new[] { "EN", "RU", "v" + Application.version }, latin.OrderBy(t => t));

		// A second call switches back, so the call flips between the two languages.
		screen = Run("call LanguageSwitcher.ChangeLanguage");
		Assert.Contains("_levelText \"Level 0\"", screen);
		Assert.Contains("_currentLanguageText \"EN\"", screen);
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void SaveAndLoadBringProgressBack()
	{
		ExpHelper.AddExp(1500);
		MoneyHelper.AddMoney(200);
		OpenSettings();
		// Nothing has been saved yet, so the load fails before the save.
		Assert.Contains("\"Could not load the progress\"", Run("call SettingsDialogController.LoadGame"));
		Assert.Contains("\"Progress saved\"", Run("call SettingsDialogController.SaveGame"));

		Run("call SettingsDialogController.ResetProgress");
		Assert.Contains("_levelText \"Level 0\"", Run("call TwoButtonsDialogController.OnPositiveClicked"));
		// After the confirmed reset, loading restores level 1, 1500 exp and 200 coins.
		var screen = Run("call SettingsDialogController.LoadGame");
		Assert.Contains("\"Progress loaded\"", screen);
		Assert.Contains("_levelText \"Level 1\"", screen);
		Assert.Contains("_currentExpText \"1500\"", screen);
		Assert.Equal(200, MoneyHelper.GetMoney());
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void ResetProgressAfterConfirm()
	{
		ExpHelper.AddExp(1500);
		MoneyHelper.AddMoney(300);
		HintHelper.SetHintsCount(HintType.FirstAndLast, 5);
		Wear(InventorySlotType.CommonSlot1, UpgradeType.AcademHat);
		OpenSettings();

		// The reset only happens after the confirmation. It then clears exp, coins, hints,
		// purchases and the worn hat.
		Assert.Contains("_txtTitle \"Reset progress\"", Run("call SettingsDialogController.ResetProgress"));
		var screen = Run("call TwoButtonsDialogController.OnPositiveClicked");
		Assert.Contains("\"Progress reset\"", screen);
		Assert.DoesNotContain("twoButton", screen);
		Assert.Contains("_currentExpText \"0\"", screen);
		Assert.Equal(0, ExpHelper.GetExp());
		Assert.Equal(0, MoneyHelper.GetMoney());
		Assert.Equal(0, HintHelper.GetHintsCount(HintType.FirstAndLast));
		Assert.False(UpgradesHelper.IsPurchased(Get(UpgradeType.AcademHat)));
		Assert.Empty(InventoryHelper.GetActiveUpgrades());
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void RestorePurchasesCompletes()
	{
		OpenSettings();
		// The restore completes without anything having been bought, so premium stays off.
		Assert.Contains("\"Purchases restored\"", Run("call SettingsDialogController.RestorePurchases"));
		Assert.False(VipPremHelper.IsPremActive());
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void RateOnceAndSocialPage()
	{
		var output = new StringWriter();
		var stdout = Console.Out;
		// The console is captured because opening a link only prints it. Stdout is restored in
		// finally so a failed assertion doesn't leave it redirected.
		Console.SetOut(output);
		try
		{
			Start();
			Assert.Contains("rate(Clone)", Run("back", "call CommonScene.OpenRateDialog"));
			Assert.DoesNotContain("rate(Clone)", Run("call RateDialogController.Rate"));
			Assert.Contains("open url: market://details?id=com.example.mindmega", output.ToString());
			// Once the game has been rated, the rate dialog no longer opens.
			Assert.DoesNotContain("rate(Clone)", Run("call CommonScene.OpenRateDialog"));

			Run("call CommonScene.OpenSocialPage");
			Assert.Contains("open url: https://www.facebook.com/groups/example_studio/", output.ToString());
		}
		finally { Console.SetOut(stdout); }
		Assert.True(PrefsHelper.GetBool("rated", false));
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void RemindersOnlyWhileSwitchedOn()
	{
		// Switched off at an earlier launch: none at this one.
		PrefsHelper.SetBool(NotificationHelper.PrefName, false);
		Assert.Contains("_notificationBtn [4]\n      _image <_uncheckedSprite>", OpenSettings());
		var reminders = NPBinding.NotificationService.ScheduledNotifications;
		Assert.Empty(reminders);

		TextWriter stdout = Console.Out, printed = new StringWriter();
		Console.SetOut(printed);
		try { Run("tap _notificationBtn"); }
		finally { Console.SetOut(stdout); }
		// Switching on prints tomorrow's date and schedules two reminders: one in 1 day repeating
		// monthly and one in 7 days once, with days rounded.
		var day = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd ");
		Assert.Contains("notification: " + day, printed.ToString());
		Assert.Equal(2, Count(printed.ToString(), " Come back and guess a few more pictures!\n"));
		Assert.Equal(new[] { 1, 7 }, reminders.Select(n => (int)Math.Round((n.FireDate - DateTime.Now).TotalDays)));
		Assert.Equal(new[] { eNotificationRepeatInterval.MONTH, eNotificationRepeatInterval.NONE }, reminders.Select(n => n.RepeatInterval));
		Assert.All(reminders, n => Assert.Equal("Come back and guess a few more pictures!", n.AlertBody));
		Console.SetOut(printed = new StringWriter());
		try { Run("tap _notificationBtn"); }
		finally { Console.SetOut(stdout); }
		// Switching off again prints a single cancel line and leaves no reminders.
		Assert.Equal("notifications cancelled", printed.ToString().Split('\n').Single(l => l.StartsWith("notification")));
		Assert.Empty(reminders);
		Assert.Empty(_host.Errors);
	}

	[Fact]
	public void TamperedValueFallsBackToDefault()
	{
		// A worn free hat stored without the game's hash.
		PlayerPrefs.SetString("slot_type_CommonSlot1", "SantaHat");
		ExpHelper.AddExp(300);
		PrefHashedValContainer.GetInt(QuestionType.Logic.GetPrefKey()).Value = 1;
		// The hat string was stored without a hash, so it is ignored: the hat isn't drawn, the
		// inventory shows no effects and the slot reads empty.
		Assert.DoesNotContain("improvement_hat_santa", Start());
		Assert.Contains("_currentExpText \"300\"", _screen);
		Assert.Contains("_txtUpgradesDescription \"No active effects\"", Run("back", "call CommonScene.OpenInventory"));
		Assert.Equal("", PrefHashedValContainer.GetString("slot_type_CommonSlot1").Value);

		// The exp changed in the data file between two starts, its hash left; the game rereads the file.
		var restarted = Directory.CreateDirectory(Path.Combine(DataPath, "restarted")).FullName;
		var prefs = File.ReadAllText(Path.Combine(DataPath, "playerprefs.json"));
		Assert.Contains("\"exp\":\"i:300\"", prefs);
		// A copy of the data file in a new folder has exp changed to 900 while its old hash is
		// kept. Starting from it reads 0 and writes 0 back to the file.
		File.WriteAllText(Path.Combine(restarted, "playerprefs.json"), prefs.Replace("\"exp\":\"i:300\"", "\"exp\":\"i:900\""));
		var screen = _host.Start(restarted);
		Assert.Contains("_levelText \"Level 0\"", screen);
		Assert.Contains("_currentExpText \"0\"", screen);
		// Stored back at once, so the next start reads the default.
		Assert.Contains("\"exp\":\"i:0\"", File.ReadAllText(Path.Combine(restarted, "playerprefs.json")));
		// Logic's value was set through the container with its hash, so it survives the copy and
		// shows 33%.
		Assert.Contains("Logic [2]\n    text_progress \"33%\"", Run("call CommonScene.OpenLevelsScene"));
		Assert.Empty(_host.Errors);
	}
}
