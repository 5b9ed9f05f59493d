/*
 * Builds the upgrade catalog on first request and caches it. The catalog comes from a fixed list
 * in code. GetUpgrades and GetUpgrade share the cache and fill it if it is empty. Reset clears the
 * cache so the next call rebuilds it. A JSON resource loader is also here. It reads entries whose
 * enum fields are strings and keeps every entry that parses.
 */
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

public static class UpgradesContainer
{
	/// <summary>
	/// This line decides which loader fills the cache.
	/// </summary>
	private static readonly IUpgradeLoader _upgradeLoader = new HardcodedUpgradeLoader();

	/// <summary>
	/// Null means the catalog has not been built yet, or Reset has cleared it.
	/// </summary>
	private static ReadOnlyCollection<Upgrade> _upgrades;

	public static ReadOnlyCollection<Upgrade> GetUpgrades()
	{
		if (_upgrades == null)
		{
			_upgrades = _upgradeLoader.LoadUpgrades();
		}

		return _upgrades;
	}

	public static Upgrade GetUpgrade(UpgradeType upgradeType)
	{
		if (_upgrades == null)
		{
			_upgrades = _upgradeLoader.LoadUpgrades();
		}

		// Returns the first upgrade with that type, or null if none matches. Example: LensTier2
		// gives the entry priced 100.
		return _upgrades.FirstOrDefault(upgrade => upgradeType == upgrade.Type);
	}

	/// <summary>
	/// The next GetUpgrades or GetUpgrade call builds the list again.
	/// </summary>
	public static void Reset()
	{
		_upgrades = null;
	}

	private interface IUpgradeLoader
	{
		ReadOnlyCollection<Upgrade> LoadUpgrades();
	}

	private class JsonFileUpgradeLoader : IUpgradeLoader
	{
		/// <summary>
		/// The path is relative to a Resources folder and has no extension, so the asset is
		/// "model/upgrades/upgrades".
		/// </summary>
		private const string Folder = "model/upgrades/";

		ReadOnlyCollection<Upgrade> IUpgradeLoader.LoadUpgrades()
		{
			// If the asset is missing or is not a TextAsset, the cast gives null, and reading
			// .text then throws.
			TextAsset textAsset = Resources.Load(Folder + "upgrades") as TextAsset;
			// JsonUtility matches public field names, so the top-level JSON array key must be
			// spelled exactly like the field "uprgades".
			var wrapper = JsonUtility.FromJson<UpgradesJsonContainer>(textAsset.text);
			return wrapper.GetUpgrades();
		}

		/// <summary>
		/// Mirrors one JSON entry. The type, slot and conflict group are kept as enum names in
		/// strings.
		/// </summary>
		[System.Serializable]
		private struct UpgradeJsonWrapper
		{
			public string type;
			public string slotType;
			public string conflictInventoryType;
			public string spriteName;
			public string titleKey;
			public string descriptionKey;
			public int price;

			/// <summary>
			/// titleKey comes last here, after price, unlike its position in the Upgrade
			/// constructor call below.
			/// </summary>
			public UpgradeJsonWrapper(string type, string slotType, string conflictInventoryType, string spriteName, string descriptionKey, int price, string titleKey)
			{
				this.type = type;
				this.slotType = slotType;
				this.conflictInventoryType = conflictInventoryType;
				this.spriteName = spriteName;
				this.descriptionKey = descriptionKey;
				this.price = price;
				this.titleKey = titleKey;
			}

			public Upgrade GetUpgrade()
			{
				// Enum.Parse here is case-sensitive and throws on any name it does not know. The
				// caller catches that.
				return new Upgrade(
					(UpgradeType)System.Enum.Parse(typeof(UpgradeType), type),
					(UpgradeSlotType)System.Enum.Parse(typeof(UpgradeSlotType), slotType),
					(ConflictInventoryGroup)System.Enum.Parse(typeof(ConflictInventoryGroup), conflictInventoryType),
					spriteName,
					titleKey,
					descriptionKey,
					price);
			}
		}

		[System.Serializable]
		private struct UpgradesJsonContainer
		{
			public UpgradeJsonWrapper[] uprgades;

			public UpgradesJsonContainer(UpgradeJsonWrapper[] uprgades)
			{
				this.uprgades = uprgades;
			}

			public ReadOnlyCollection<Upgrade> GetUpgrades()
			{
				var result = new System.Collections.Generic.List<Upgrade>();
				// Each entry is converted on its own. Example: of three entries, if one has an
				// unknown slotType, the result has two upgrades.
				foreach (var upgradeJsonWrapper in uprgades)
				{
					// A failing entry is dropped without logging, and the rest of the catalog
					// still loads.
					try
					{
						result.Add(upgradeJsonWrapper.GetUpgrade());
					}
					catch (System.Exception)
					{
					}
				}

				return result.AsReadOnly();
			}
		}
	}


	private class HardcodedUpgradeLoader : IUpgradeLoader
	{
		public ReadOnlyCollection<Upgrade> LoadUpgrades()
		{
			// Order matters: WheelHelper.GetBetterUpgrade scans from the end, so later entries are
			// offered first. An upgrade priced 0 counts as purchased in
			// UpgradesHelper.IsPurchased. The lens and tattoo entries are built with the
			// constructor form that takes no conflict group.
			var result = new[]		// 1. Add upgrade here
			{
				new Upgrade(UpgradeType.LensTier1,				UpgradeSlotType.LensSlot,					"lens_tier_1",				"Upgrade_lens_tier_1_title",				"Upgrade_lens_tier_1_description",				50),
				new Upgrade(UpgradeType.LensTier2,				UpgradeSlotType.LensSlot,					"lens_tier_2",				"Upgrade_lens_tier_2_title",				"Upgrade_lens_tier_2_description",				100),
				new Upgrade(UpgradeType.LensTier3,				UpgradeSlotType.LensSlot,					"lens_tier_3",				"Upgrade_lens_tier_3_title",				"Upgrade_lens_tier_3_description",				500),

				new Upgrade(UpgradeType.AcademHat,				UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.HeadTop,				"academ_hat",				"Upgrade_academ_hat_title",				"Upgrade_academ_hat_description",				10),
				new Upgrade(UpgradeType.BlueGlasses,			UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.Glasses,				"blue_glasses",				"Upgrade_blue_glasses_title",			"Upgrade_blue_glasses_description",				20),
				new Upgrade(UpgradeType.CatEars,				UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.HeadTop,				"cat_ears",					"Upgrade_cat_ears_title",				"Upgrade_cat_ears_description",					30),
				new Upgrade(UpgradeType.DevilHorns,				UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.HeadTop,				"devil_horns",				"Upgrade_devil_horns_title",			"Upgrade_devil_horns_description",				35),
				new Upgrade(UpgradeType.Nimbus,					UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.HeadTop,				"nimbus",					"Upgrade_nimbus_title",					"Upgrade_nimbus_description",					40),
				new Upgrade(UpgradeType.ChaplinHat,				UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.HeadTop,				"chaplin_hat",				"Upgrade_chaplin_hat_title",			"Upgrade_chaplin_hat_description",				50),
				new Upgrade(UpgradeType.ChaplinMustache,		UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.Mustache,			"chaplin_mustache",			"Upgrade_chaplin_mustache_title",		"Upgrade_chaplin_mustache_description",			60),
				new Upgrade(UpgradeType.SimCard,				UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.None,				"sim_card",					"Upgrade_sim_card_title",				"Upgrade_sim_card_description",					70),
				new Upgrade(UpgradeType.BigChip,				UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.None,				"big_chip",					"Upgrade_big_chip_title",				"Upgrade_big_chip_description",					80),
				new Upgrade(UpgradeType.SmallChip,				UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.None,				"small_chip",				"Upgrade_small_chip_title",				"Upgrade_small_chip_description",				50),
				new Upgrade(UpgradeType.BlackGlasses,			UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.Glasses,				"black_glasses",			"Upgrade_black_glasses_title",			"Upgrade_black_glasses_description",			110),
				new Upgrade(UpgradeType.ThreeDGlasses,			UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.Glasses,				"three_d_glasses",			"Upgrade_three_d_glasses_title",		"Upgrade_three_d_glasses_description",			125),
				new Upgrade(UpgradeType.StylishGlasses,			UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.Glasses,				"stylish_glasses",			"Upgrade_stylish_glasses_title",		"Upgrade_stylish_glasses_description",			100),
				new Upgrade(UpgradeType.TwoDiods,				UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.HeadTop,				"two_diods",				"Upgrade_two_diods_title",				"Upgrade_two_diods_description",				220),
				new Upgrade(UpgradeType.ThreeDiods,				UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.HeadTop,				"three_diods",				"Upgrade_three_diods_title",			"Upgrade_three_diods_description",				200),
				new Upgrade(UpgradeType.RedOcular,				UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.RightEye,			"red_ocular",				"Upgrade_red_ocular_title",				"Upgrade_red_ocular_description",				150),
				new Upgrade(UpgradeType.BlueOcular,				UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.LeftEye,				"blue_ocular",				"Upgrade_blue_ocular_title",			"Upgrade_blue_ocular_description",				175),
				new Upgrade(UpgradeType.DoubleOcular,			UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.LeftEye,				"double_ocular",			"Upgrade_double_ocular_title",			"Upgrade_double_ocular_description",			300),
				new Upgrade(UpgradeType.SimpleVisor,			UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.Glasses,				"simple_visor",				"Upgrade_simple_visor_title",			"Upgrade_simple_visor_description",				500),
				new Upgrade(UpgradeType.OcularVisor,			UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.Glasses,				"ocular_visor",				"Upgrade_ocular_visor_title",			"Upgrade_ocular_visor_description",				1000),

				new Upgrade(UpgradeType.LikeTattoo,				UpgradeSlotType.LikeTattooSlot,				"like_tattoo",				"Upgrade_like_tattoo_title",			"Upgrade_like_tattoo_description",				200),
				new Upgrade(UpgradeType.HeartTattoo,			UpgradeSlotType.HeartTattooSlot,			"heart_tattoo",				"Upgrade_heart_tattoo_title",			"Upgrade_heart_tattoo_description",				200),
				new Upgrade(UpgradeType.LampTattoo,				UpgradeSlotType.LampTattooSlot,				"lamp_tattoo",				"Upgrade_lamp_tattoo_title",			"Upgrade_lamp_tattoo_description",				200),
				new Upgrade(UpgradeType.CloverTattoo,			UpgradeSlotType.CloverTattooSlot,			"clover_tattoo",			"Upgrade_clover_tattoo_title",			"Upgrade_clover_tattoo_description",			200),
				new Upgrade(UpgradeType.DoveTattoo,				UpgradeSlotType.DoveTattooSlot,				"dove_tattoo",				"Upgrade_dove_tattoo_title",			"Upgrade_dove_tattoo_description",				200),
				new Upgrade(UpgradeType.YinYangTattoo,			UpgradeSlotType.YinYangTattooSlot,			"yin_yang_tattoo",			"Upgrade_yin_yang_tattoo_title",		"Upgrade_yin_yang_tattoo_description",			500),
				new Upgrade(UpgradeType.DnaTattoo,				UpgradeSlotType.DnaTattooSlot,				"dna_tattoo",				"Upgrade_dna_tattoo_title",				"Upgrade_dna_tattoo_description",				500),
				new Upgrade(UpgradeType.DragonTattoo,			UpgradeSlotType.DragonTattooSlot,			"dragon_tattoo",			"Upgrade_dragon_tattoo_title",			"Upgrade_dragon_tattoo_description",			500),
				new Upgrade(UpgradeType.AtomTattoo,				UpgradeSlotType.AtomTattooSlot,				"atom_tattoo",				"Upgrade_atom_tattoo_title",			"Upgrade_atom_tattoo_description",				500),

				new Upgrade(UpgradeType.SantaHat,				UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.HeadTop,				"santa_hat",				"Upgrade_santa_hat_title",				"Upgrade_santa_hat_description",				0),
				new Upgrade(UpgradeType.SantaMustache,			UpgradeSlotType.CommonSlot,					ConflictInventoryGroup.Mustache,			"santa_mustache",			"Upgrade_santa_mustache_title",			"Upgrade_santa_mustache_description",			0),
			};		// 2. Add upgrade here

			// A new read-only list is built on each call, but UpgradesContainer caches the first
			// one.
			return result.ToList().AsReadOnly();
		}
	}
}
