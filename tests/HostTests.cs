using Xunit;

public class HostTests : HostDriver
{
	[Fact]
	public void StartsAtMainMenuAndOpensEveryDialogAndScene()
	{
		Assert.Contains("_levelText \"Level 0\"", Start());
		Run("back");
		foreach (var (method, prefab) in new[] { ("OpenGameShop", "gameShop"), ("OpenPremShop", "premShop"),
			("OpenInventory", "inventory"), ("OpenSettings", "settings"), ("OpenRateDialog", "rate"), ("OpenWheelDialog", "wheel") })
		{
			Assert.Contains(prefab + "(Clone)", Run("call CommonScene." + method));
			// The inventory's help overlay closes first.
			if (prefab == "inventory")
				Run("back");
			Assert.DoesNotContain(prefab + "(Clone)", Run("back"));
		}

		// The draw result scene is reached by play (ResultTests): started on its own it fills in an editor sample.
		foreach (var scene in new[] { "LevelMenu", "GameScreenTheme", "GameScreenExam", "ResultScreenWin", "ResultScreenLoose", "MainMenu" })
			Assert.StartsWith(scene + "\n", Run("scene " + scene));
		Assert.False(_host.Quit);
		Assert.Empty(_host.Errors);
	}
}
