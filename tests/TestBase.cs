using System;
using System.IO;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

// Tests share the engine's and the game's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh PlayerPrefs folder with no objects, an unpaid store and no
// notification, messenger or scene data left from another test.
public abstract class TestBase : IDisposable
{
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected TestBase()
	{
		// The tests read the English texts, whatever the machine's language.
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Application.persistentDataPath = DataPath;
		Application.QuitRequested = false;
		PlayerLoop.Reset();
		Billing.PaysForTests = false;
		Messenger.Cleanup();
		NPBinding.NotificationService.CancelAllLocalNotification();
		SceneChangeDataHelper.OnSceneDataRead();
		TextHelper.OnLanguageChanged(LocaleHelper.GetCurrentLocale());
	}

	protected static Upgrade Get(UpgradeType type) => UpgradesContainer.GetUpgrade(type);

	// Bought and worn in the slot.
	protected static void Wear(InventorySlotType slot, UpgradeType type)
	{
		UpgradesHelper.SetUpgradePurchased(Get(type), true);
		InventoryHelper.SetActiveUpgrade(slot, Get(type));
	}

	public virtual void Dispose()
	{
		Billing.PaysForTests = false;
		if (Directory.Exists(DataPath))
			Directory.Delete(DataPath, true);
	}
}
