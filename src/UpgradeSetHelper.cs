/*
 * Reports whether every upgrade of a set appears in the given list.
 */
using System.Collections.Generic;
using System.Linq;

public static class UpgradeSetHelper
{
    public static bool HasSetInUpgrades(UpgradeSet upgradeSet, List<Upgrade> upgrades)
    {
        // All returns true for a set with no members.
        return upgradeSet.Upgrades.All(upgrade => upgrades.Contains(upgrade));
    }
}
