using Host;
using Xunit;

public class HostTests : TestBase
{
	[Fact]
	public void StartsAtMainMenuAndOpensEveryDialogAndScene()
	{
		var host = new GameHost();
		Assert.Contains("_levelText \"Level 0\"", host.Start(DataPath));
		host.Run("back");
		foreach (var (method, prefab) in new[] { ("OpenGameShop", "gameShop"), ("OpenPremShop", "premShop"),
			("OpenInventory", "inventory"), ("OpenSettings", "settings"), ("OpenRateDialog", "rate"), ("OpenWheelDialog", "wheel") })
		{
			Assert.Contains(prefab + "(Clone)", host.Run("call CommonScene." + method));
			// The inventory's help overlay closes first.
			if (prefab == "inventory")
				host.Run("back");
			Assert.DoesNotContain(prefab + "(Clone)", host.Run("back"));
		}

		// The draw result scene is reached by play (ResultJobsTests): started on its own it fills in an editor sample.
		foreach (var scene in new[] { "LevelMenu", "GameScreenTheme", "GameScreenExam", "ResultScreenWin", "ResultScreenLoose", "MainMenu" })
			Assert.StartsWith(scene + "\n", host.Run("scene " + scene));
		Assert.False(host.Quit);
		Assert.Empty(host.Errors);
	}
}
