/*
 * Checks the hashed store behind PrefHashedValContainer. A value whose hash doesn't match reads as
 * the default and is written back. A hash copied to another key fails. Values survive a reload,
 * and Reset clears them. SavingHelper's save and load round-trip the values. Reload points
 * Application.persistentDataPath at an empty folder and back, so values come from disk again.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SavedValuesTests : TestBase
{
	[Fact]
	public void ValueWithWrongHashReadsAsDefaultAndIsStoredSo()
	{
		PlayerPrefs.SetInt("exp", 500);
		PlayerPrefs.SetString("exp_hash", "0123456789abcdef0123456789abcdef");

		// The hash doesn't match, so exp reads 0 and that 0 replaces the stored 500.
		Assert.Equal(0, ExpHelper.GetExp());
		Assert.Equal(0, PlayerPrefs.GetInt("exp", -1));
	}

	[Fact]
	public void ValueCopiedUnderAnotherNameFails()
	{
		PrefHashedValContainer.GetInt("hints_RandomLetter").Value = 7;
		PlayerPrefs.SetInt("hints_FirstAndLast", 7);
		// Same value and a hash copied from another key: the hash depends on the key, so the copy
		// reads as 0.
		PlayerPrefs.SetString("hints_FirstAndLast_hash", PlayerPrefs.GetString("hints_RandomLetter_hash"));

		Assert.Equal(7, HintHelper.GetHintsCount(HintType.RandomLetter));
		Assert.Equal(0, HintHelper.GetHintsCount(HintType.FirstAndLast));
	}

	[Fact]
	public void ValuesSurviveReloadAndResetRestoresDefaults()
	{
		ExpHelper.AddExp(1234);
		PrefHashedValContainer.GetString("slot_type_LensSlot").Value = "LensTier1";

		Reload();
		Assert.Equal(1234, ExpHelper.GetExp());
		Assert.Equal("LensTier1", PrefHashedValContainer.GetString("slot_type_LensSlot").Value);

		// Reset after a reload reaches the stored values that nothing has read yet.
		Reload();
		PrefHashedValContainer.Reset();
		Reload();
		Assert.Equal(0, ExpHelper.GetExp());
		Assert.Equal(string.Empty, PrefHashedValContainer.GetString("slot_type_LensSlot").Value);
	}

	[Fact]
	public void SaveLoadsBackAndNoSaveFails()
	{
		var saving = (SavingHelper)new GameObject("saving_object").AddComponent(typeof(SavingHelper));
		bool? loaded = null;
		saving.LoadGame(success => loaded = success);
		// No save exists yet, so loading reports false.
		Assert.False(loaded);

		ExpHelper.AddExp(300);
		HintHelper.SetHintsCount(HintType.RemoveRedundant, 4);
		PrefHashedValContainer.GetString("slot_type_CommonSlot1").Value = "SantaHat";
		bool? saved = null;
		saving.SaveGame(success => saved = success);
		Assert.True(saved);

		PrefHashedValContainer.Reset();
		ExpHelper.AddExp(5);
		// The load replaces the 5 exp gained since the reset, so exp is 300 and not 305.
		saving.LoadGame(success => loaded = success);
		Assert.True(loaded);
		Assert.Equal(300, ExpHelper.GetExp());
		Assert.Equal(4, HintHelper.GetHintsCount(HintType.RemoveRedundant));
		Assert.Equal("SantaHat", PrefHashedValContainer.GetString("slot_type_CommonSlot1").Value);
	}

	// PlayerPrefs and the cache follow persistentDataPath: away to an empty folder and back.
	private void Reload()
	{
		Application.persistentDataPath = Path.Combine(DataPath, "elsewhere");
		// Reading at the empty folder must give 0, proving the switch took effect before the path
		// is set back.
		Assert.Equal(0, ExpHelper.GetExp());
		Application.persistentDataPath = DataPath;
	}
}
