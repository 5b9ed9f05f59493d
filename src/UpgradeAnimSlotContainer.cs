/*
 * Supplies, per mind level, the animation slot data for each upgrade type. The first request for a
 * level number builds a list through the hardcoded loader and caches it in a static dictionary
 * keyed by that number. Later requests for that level reuse the cached list until Reset clears it.
 * Most entries are fixed, while the tattoo entries build their attachment names from the level
 * number.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

public class UpgradeAnimSlotContainer
{
  /// <summary>
  /// Source of the per-level slot lists; the static loader field holds the one implementation shown
  /// here.
  /// </summary>
  private interface IUpgradeAnimSlotLoader
  {
    ReadOnlyCollection<UpgradeAnimSlot> LoadUpgradeAnimSlots(int levelNumber);
  }

  /// <summary>
  /// Builds a fresh list on each call; because the container caches results, it runs once per level
  /// number between resets.
  /// </summary>
  private class HardcodedUpgradeAnimSlotLoader : IUpgradeAnimSlotLoader
  {
    public ReadOnlyCollection<UpgradeAnimSlot> LoadUpgradeAnimSlots(int levelNumber)
    {
      // Level 0 is formatted as level 1, so its names read "...-1", yet the cache still stores it
      // under key 0, separate from level 1.
      if (levelNumber == 0)
      {
        levelNumber = 1;
      }

      List<UpgradeAnimSlot> slots = new List<UpgradeAnimSlot>();
      // The list holds one entry per upgrade type, 34 in all. The three lens tiers share slot
      // magnifier_first and differ only by attachment.
      slots.Add(new UpgradeAnimSlot(UpgradeType.LensTier1, "magnifier_first", "magnifier_first", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.LensTier2, "magnifier_first", "magnifier_second", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.LensTier3, "magnifier_first", "magnifier_third", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.AcademHat, "improvement_academic_hat", string.Empty, string.Empty, string.Empty));
      // All four glasses types use slot Glasses, each with its own attachment, the same pattern
      // followed by the ears, the diodes and three of the eye entries.
      slots.Add(new UpgradeAnimSlot(UpgradeType.BlueGlasses, "Glasses", "improvement_glasses_first", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.CatEars, "improvement_ears", "improvement_ears", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.DevilHorns, "improvement_ears", "improvement_ears_devil", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.Nimbus, "improvement_nimbus", string.Empty, string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.ChaplinHat, "improvement_hat", string.Empty, string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.ChaplinMustache, "improvement_mustache", string.Empty, string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.SimCard, "improvement_flash", string.Empty, string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.BigChip, "improvement", string.Empty, string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.SmallChip, "Chip", string.Empty, string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.BlackGlasses, "Glasses", "improvement_glasses_black", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.ThreeDGlasses, "Glasses", "improvement_glasses_three", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.StylishGlasses, "Glasses", "improvement_glasses_two", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.TwoDiods, "improvement_diod", "improvement_diod_first", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.ThreeDiods, "improvement_diod", "improvement_diod_two", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.RedOcular, "improvement_eyes", "improvement_eye_first", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.BlueOcular, "improvement_eyes-2", string.Empty, string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.DoubleOcular, "improvement_eyes-3", string.Empty, string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.SimpleVisor, "improvement_eyes", "improvement_eye_four", string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.OcularVisor, "improvement_eyes", "improvement_eye_five", string.Empty, string.Empty));
      // Example for level 3: the attachment is "ArmL2-3 Tattoed" and the default is "ArmL2-3",
      // while the slot name stays "ArmL2-1" at every level.
      slots.Add(new UpgradeAnimSlot(UpgradeType.LikeTattoo, "ArmL2-1", string.Format("ArmL2-{0} Tattoed", levelNumber), string.Empty, string.Format("ArmL2-{0}", levelNumber)));
      // Heart and DNA tattoos share slot Body-1 and differ by attachment suffix. Their compound
      // name ends in "Tattoed5", except at level 9, where it ends in "Tattoed3", as in "Body-9
      // Tattoed3".
      slots.Add((levelNumber != 9) ? new UpgradeAnimSlot(UpgradeType.HeartTattoo, "Body-1", string.Format("Body-{0} Tattoed", levelNumber), string.Format("Body-{0} Tattoed5", levelNumber), string.Format("Body-{0}", levelNumber)) : new UpgradeAnimSlot(UpgradeType.HeartTattoo, "Body-1", string.Format("Body-{0} Tattoed", levelNumber), string.Format("Body-{0} Tattoed3", levelNumber), string.Format("Body-{0}", levelNumber)));
      slots.Add(new UpgradeAnimSlot(UpgradeType.LampTattoo, "ArmR1-1", string.Format("ArmR1-{0} Tattoed", levelNumber), string.Empty, string.Format("ArmR1-{0}", levelNumber)));
      slots.Add(new UpgradeAnimSlot(UpgradeType.CloverTattoo, "ArmL1-1", string.Format("ArmL1-{0} Tattoed", levelNumber), string.Empty, string.Format("ArmL1-{0}", levelNumber)));
      slots.Add(new UpgradeAnimSlot(UpgradeType.DoveTattoo, "ArmR2-1", string.Format("ArmR2-{0} Tattoed", levelNumber), string.Empty, string.Format("ArmR2-{0}", levelNumber)));
      // The yin-yang entry uses fixed names that do not depend on the level.
      slots.Add(new UpgradeAnimSlot(UpgradeType.YinYangTattoo, "ArmR3-2", "Fist-Prism-4 tattoed", string.Empty, "Fist-Prism-4"));
      slots.Add((levelNumber != 9) ? new UpgradeAnimSlot(UpgradeType.DnaTattoo, "Body-1", string.Format("Body-{0} Tattoed2", levelNumber), string.Format("Body-{0} Tattoed5", levelNumber), string.Format("Body-{0}", levelNumber)) : new UpgradeAnimSlot(UpgradeType.DnaTattoo, "Body-1", string.Format("Body-{0} Tattoed2", levelNumber), string.Format("Body-{0} Tattoed3", levelNumber), string.Format("Body-{0}", levelNumber)));
      slots.Add(new UpgradeAnimSlot(UpgradeType.DragonTattoo, "Dragon tattoo", string.Empty, string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.AtomTattoo, "Atom tattoo", string.Empty, string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.SantaHat, "improvement_hat_santa", string.Empty, string.Empty, string.Empty));
      slots.Add(new UpgradeAnimSlot(UpgradeType.SantaMustache, "improvement_mustache_santa", string.Empty, string.Empty, string.Empty));
      return slots.AsReadOnly();
    }
  }

  /// <summary>
  /// Single loader instance used by both lookup methods.
  /// </summary>
  private static readonly IUpgradeAnimSlotLoader UpgradeAnimSlotLoader = new UpgradeAnimSlotContainer.HardcodedUpgradeAnimSlotLoader();

  /// <summary>
  /// Cache shared by all callers, keyed by MindLevel.Number and emptied only by Reset.
  /// </summary>
  private static readonly Dictionary<int, ReadOnlyCollection<UpgradeAnimSlot>> _upgradeAnimSlots = new Dictionary<int, ReadOnlyCollection<UpgradeAnimSlot>>();

  public static ReadOnlyCollection<UpgradeAnimSlot> GetUpgradeAnimSlots(MindLevel mindLevel)
  {
    // Reading Number goes through HashedInt, so a failed hash check throws here before any lookup.
    int number = mindLevel.Number;
    if (!_upgradeAnimSlots.ContainsKey(number))
    {
      _upgradeAnimSlots[number] = UpgradeAnimSlotLoader.LoadUpgradeAnimSlots(number);
    }

    return _upgradeAnimSlots[number];
  }

  public static UpgradeAnimSlot GetUpgradeAnimSlot(UpgradeType upgradeType, MindLevel mindLevel)
  {
    int number = mindLevel.Number;
    if (!_upgradeAnimSlots.ContainsKey(number))
    {
      _upgradeAnimSlots[number] = UpgradeAnimSlotLoader.LoadUpgradeAnimSlots(number);
    }

    // Returns the level's entry for the type, or null when the list has none.
    return _upgradeAnimSlots[number].FirstOrDefault((UpgradeAnimSlot upgradeAnimSlot) => upgradeType == upgradeAnimSlot.UpgradeType);
  }

  /// <summary>
  /// Drops every cached list, so the next request for each level rebuilds it.
  /// </summary>
  public static void Reset()
  {
    _upgradeAnimSlots.Clear();
  }
}
