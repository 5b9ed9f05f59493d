/*
 * Holds the upgrade sets, built on first request and cached until Reset. The loader in use builds
 * each set in code from upgrades fetched through UpgradesContainer.GetUpgrade, so the upgrade
 * container is queried when the sets are first built.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

public static class UpgradeSetContainer
{
    private static readonly IUpgradeSetLoader UpgradeSetLoader = new HardcodedUpgradeSetLoader();

    private static ReadOnlyCollection<UpgradeSet> _upgradeSets;

    public static ReadOnlyCollection<UpgradeSet> GetUpgradeSets()
    {
        // Loads lazily here and in GetUpgradeSet, so either can be called first.
        if (_upgradeSets == null)
            _upgradeSets = UpgradeSetLoader.LoadUpgradeSets();
        return _upgradeSets;
    }

    public static UpgradeSet GetUpgradeSet(UpgradeSetType upgradeSetType)
    {
        if (_upgradeSets == null)
            _upgradeSets = UpgradeSetLoader.LoadUpgradeSets();
        // Returns the first set of the given type, or null when none exists.
        return _upgradeSets.FirstOrDefault(upgradeSet => upgradeSetType == upgradeSet.Type);
    }

    public static void Reset()
    {
        // Only the cache is dropped; the next call rebuilds the sets and fetches their members
        // from UpgradesContainer again.
        _upgradeSets = null;
    }


    #region Inner Types

    private interface IUpgradeSetLoader
    {
        ReadOnlyCollection<UpgradeSet> LoadUpgradeSets();
    }

    private class HardcodedUpgradeSetLoader : IUpgradeSetLoader
    {
        public ReadOnlyCollection<UpgradeSet> LoadUpgradeSets()
        {
            var items = new List<UpgradeSet>();

            // Three sets are defined: Chaplin, chip and Santa. A set counts as complete when every
            // listed member is among the given upgrades, as UpgradeSetHelper checks.
            items.Add(new UpgradeSet(UpgradeSetType.ChaplinSet, "UpgradeSet_chaplin_title",
                "UpgradeSet_chaplin_description",
                new[]
                {
                    UpgradesContainer.GetUpgrade(UpgradeType.ChaplinHat),
                    UpgradesContainer.GetUpgrade(UpgradeType.ChaplinMustache),
                }));
            items.Add(new UpgradeSet(UpgradeSetType.ChipSet, "UpgradeSet_chip_title", "UpgradeSet_chip_description",
                new[]
                {
                    UpgradesContainer.GetUpgrade(UpgradeType.BigChip),
                    UpgradesContainer.GetUpgrade(UpgradeType.SmallChip)
                }));
            items.Add(new UpgradeSet(UpgradeSetType.SantaSet, "UpgradeSet_santa_title", "UpgradeSet_santa_description",
                new[]
                {
                    UpgradesContainer.GetUpgrade(UpgradeType.SantaHat), UpgradesContainer.GetUpgrade(UpgradeType.SantaMustache)
                }));

            return items.AsReadOnly();
        }
    }

    #endregion
}
