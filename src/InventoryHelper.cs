/*
 * Tracks which purchased upgrade is equipped in each inventory slot, and derives hint limits from
 * that equipment. Each slot's choice is stored as an upgrade type name in a hashed string
 * preference, keyed by StaticInventorySlotTypeData.GetPrefKey. Reads parse that name back and
 * count it only while UpgradesHelper.IsPurchased agrees. Writes check the slot's required
 * UpgradeSlotType first. Hint counts live in hashed int preferences and are capped by a maximum
 * computed from the lens slot, the chip upgrades and the chip set found among the active upgrades.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class InventoryHelper
{
    public static Upgrade GetActiveUpgrade(InventorySlotType slotType)
    {
        try
        {
            // Any failure here, such as an empty or unknown stored name that Enum.Parse rejects,
            // falls into the catch below and yields null, so an empty slot and an unreadable one
            // look the same to callers.
            var activeType = (UpgradeType)Enum.Parse(typeof(UpgradeType), PrefHashedValContainer.GetString(StaticInventorySlotTypeData.GetPrefKey(slotType)).Value);

            var upgrades = UpgradesContainer.GetUpgrades();
            // Returns the first upgrade in container order whose type matches the stored name; if
            // that upgrade is not purchased, the slot reads as empty while the preference keeps
            // its value.
            foreach (var upgrade in upgrades)
            {
                if (activeType.Equals(upgrade.Type) && UpgradesHelper.IsPurchased(upgrade))
                    return upgrade;                
            }

            return null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    public static List<Upgrade> GetActiveUpgrades()
    {
        var activeUpgrades = new List<Upgrade>();
        
        // Walks every InventorySlotType value; slots that are empty or hold an unparsable name are
        // skipped, so the list can be empty and holds at most one upgrade per slot.
        var slotTypes = (InventorySlotType[])Enum.GetValues(typeof(InventorySlotType));
        foreach (var inventorySlotType in slotTypes)
        {
            var activeUpgrade = GetActiveUpgrade(inventorySlotType);
            if (activeUpgrade != null)
                activeUpgrades.Add(activeUpgrade);
        }

        return activeUpgrades;
    }

    public static void SetActiveUpgrade(InventorySlotType slotType, Upgrade upgrade)
    {
        if (upgrade == null)
        {
            // Null clears the slot by storing an empty string, which GetActiveUpgrade later fails
            // to parse and reports as null.
            PrefHashedValContainer.GetString(StaticInventorySlotTypeData.GetPrefKey(slotType)).Value = string.Empty;
        }
        else
        {
            // Only the slot kind is checked here, not purchase state or conflicts with other
            // slots; on a mismatch the stored value is left unchanged and an exception is thrown.
            if (IsUpgradeAllowedForSlot(slotType, upgrade))
                PrefHashedValContainer.GetString(StaticInventorySlotTypeData.GetPrefKey(slotType)).Value = upgrade.Type.ToString();
            else
                throw new SystemException("[InventoryHelper] upgrade " + upgrade.Type + " not allowed for slot " + slotType + ".");
        }
    }

    public static void AddActiveHintCount(HintType hintType, int count)
    {
        var val = PrefHashedValContainer.GetInt(StaticHintTypeData.GetActivePrefName(hintType));
        // Adds, then clamps to the current maximum: stored 1, count 3, maximum 2 stores 2. A
        // negative count subtracts, with only the upper cap applied.
        val.Value = Math.Min(val.Value + count, GetMaxActiveHintsCount(hintType));
    }

    public static void SetActiveHintCount(HintType hintType, int count)
    {
        var val = PrefHashedValContainer.GetInt(StaticHintTypeData.GetActivePrefName(hintType));
        // Overwrites rather than adds; the same cap applies, so a count above the maximum is
        // stored as the maximum.
        val.Value = Math.Min(count, GetMaxActiveHintsCount(hintType));
    }

    public static int GetActiveHintCount(HintType hintType)
    {
        // Returns the stored value without clamping, so it can be above GetMaxActiveHintsCount if
        // the lens or chips changed after it was written.
        return PrefHashedValContainer.GetInt(StaticHintTypeData.GetActivePrefName(hintType)).Value;
    }

    public static int GetMaxActiveHintsCount(HintType hintType)
    {
        var activeUpgrade = GetActiveUpgrade(InventorySlotType.LensSlot);
        if (activeUpgrade == null)
            return 0;

        var count = 0;
        // The lens tier sets the base. Tier 3 gives 1 for every hint type, tier 2 gives 1 for all
        // but RemoveRedundant, and tier 1 gives 1 only for RandomLetter; any other upgrade in the
        // lens slot gives 0.
        switch (activeUpgrade.Type)
        {
            case UpgradeType.LensTier3:
                count++;
                break;
            case UpgradeType.LensTier2:
            {
                if (hintType != HintType.RemoveRedundant)
                    count++;
            }

            break;
            case UpgradeType.LensTier1:
            {
                if (hintType == HintType.RandomLetter)
                    count++;
            }

            break;
            default:
                return 0;
        }

        // Chip bonuses only raise a nonzero base. With LensTier1 and both chips active,
        // RandomLetter gets 1 + 1 for SmallChip + 1 for the complete chip set, which is 3.
        // FirstAndLast under LensTier1 stays 0 even with BigChip.
        if (count > 0)
        {
            var activeUpgrades = GetActiveUpgrades();
            if (hintType == HintType.RandomLetter)
            {
                if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.SmallChip)))
                    count++;
                if (UpgradeSetHelper.HasSetInUpgrades(UpgradeSetContainer.GetUpgradeSet(UpgradeSetType.ChipSet), activeUpgrades))
                    count++;
            }
            else if (hintType == HintType.FirstAndLast && activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.BigChip)))
                count++;
        }

        return count;
    }

    /// <summary>
    /// Null never conflicts. The same type always conflicts. Group None conflicts with nothing
    /// else. Otherwise a shared group conflicts, and a LeftEye upgrade conflicts with a Glasses
    /// upgrade.
    /// </summary>
    public static bool IsConflicting(Upgrade upgrade1, Upgrade upgrade2)
    {
        if (upgrade1 == null || upgrade2 == null)
            return false;

        if (upgrade1.Type == upgrade2.Type)
            return true;

        if (upgrade1.ConflictInventoryGroup == ConflictInventoryGroup.None ||
            upgrade2.ConflictInventoryGroup == ConflictInventoryGroup.None)
            return false;

        if (upgrade1.ConflictInventoryGroup == upgrade2.ConflictInventoryGroup)
            return true;

        // && binds tighter than ||, so this is two symmetric pairs: LeftEye with Glasses in either
        // argument order.
        if (upgrade1.ConflictInventoryGroup == ConflictInventoryGroup.LeftEye &&
            upgrade2.ConflictInventoryGroup == ConflictInventoryGroup.Glasses ||
            upgrade2.ConflictInventoryGroup == ConflictInventoryGroup.LeftEye &&
            upgrade1.ConflictInventoryGroup == ConflictInventoryGroup.Glasses)
            return true;

        return false;
    }

    /// <summary>
    /// Maps each dedicated slot kind to its single inventory slot; CommonSlot has two inventory
    /// slots and no single answer, so it throws like any other unlisted value.
    /// </summary>
    public static InventorySlotType GetUncommonInventorySlot(Upgrade upgrade)
    {
        switch (upgrade.SlotType)
        {
            case UpgradeSlotType.LensSlot:
                return InventorySlotType.LensSlot;
            case UpgradeSlotType.LikeTattooSlot:
                return InventorySlotType.LikeTattooSlot;
            case UpgradeSlotType.HeartTattooSlot:
                return InventorySlotType.HeartTattooSlot;
            case UpgradeSlotType.LampTattooSlot:
                return InventorySlotType.LampTattooSlot;
            case UpgradeSlotType.CloverTattooSlot:
                return InventorySlotType.CloverTattooSlot;
            case UpgradeSlotType.DoveTattooSlot:
                return InventorySlotType.DoveTattooSlot;
            case UpgradeSlotType.YinYangTattooSlot:
                return InventorySlotType.YinYangTattooSlot;
            case UpgradeSlotType.DnaTattooSlot:
                return InventorySlotType.DnaTattooSlot;
            case UpgradeSlotType.DragonTattooSlot:
                return InventorySlotType.DragonTattooSlot;
            case UpgradeSlotType.AtomTattooSlot:
                return InventorySlotType.AtomTattooSlot;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Works in the opposite direction to GetUncommonInventorySlot: both common slots accept
    /// CommonSlot upgrades, and each other slot accepts only its own kind.
    /// </summary>
    private static bool IsUpgradeAllowedForSlot(InventorySlotType inventorySlotType, Upgrade upgrade)
    {
        UpgradeSlotType requiredSlotType;
        switch (inventorySlotType)
        {
            case InventorySlotType.CommonSlot1:
            case InventorySlotType.CommonSlot2:
                requiredSlotType = UpgradeSlotType.CommonSlot;
                break;
            
            case InventorySlotType.LensSlot:
                requiredSlotType = UpgradeSlotType.LensSlot;
                break;
            case InventorySlotType.LikeTattooSlot:
                requiredSlotType = UpgradeSlotType.LikeTattooSlot;
                break;
            case InventorySlotType.HeartTattooSlot:
                requiredSlotType = UpgradeSlotType.HeartTattooSlot;
                break;
            case InventorySlotType.LampTattooSlot:
                requiredSlotType = UpgradeSlotType.LampTattooSlot;
                break;
            case InventorySlotType.CloverTattooSlot:
                requiredSlotType = UpgradeSlotType.CloverTattooSlot;
                break;
            case InventorySlotType.DoveTattooSlot:
                requiredSlotType = UpgradeSlotType.DoveTattooSlot;
                break;
            case InventorySlotType.YinYangTattooSlot:
                requiredSlotType = UpgradeSlotType.YinYangTattooSlot;
                break;
            case InventorySlotType.DnaTattooSlot:
                requiredSlotType = UpgradeSlotType.DnaTattooSlot;
                break;
            case InventorySlotType.DragonTattooSlot:
                requiredSlotType = UpgradeSlotType.DragonTattooSlot;
                break;
            case InventorySlotType.AtomTattooSlot:
                requiredSlotType = UpgradeSlotType.AtomTattooSlot;
                break;
            default:
                throw new ArgumentOutOfRangeException("inventorySlotType", inventorySlotType, null);
        }

        return requiredSlotType == upgrade.SlotType;
    }

    public static UpgradeSet GetActiveUpgradeSet()
    {
        var activeUpgrades = GetActiveUpgrades();

        var upgradeSets = UpgradeSetContainer.GetUpgradeSets();
        // Returns the first set in container order whose members are all active; if several sets
        // are complete, only the first is reported, and null means none is.
        foreach (var set in upgradeSets)
        {
            if (UpgradeSetHelper.HasSetInUpgrades(set, activeUpgrades))
            {
                return set;
            }
        }

        return null;
    }
}
