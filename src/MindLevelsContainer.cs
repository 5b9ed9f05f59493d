/*
 * Builds the fixed table of eleven mind levels once, in the static constructor, and returns the
 * same read-only collection on every call. Each entry holds a number, an experience threshold and
 * the upgrade types it unlocks.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

public static class MindLevelsContainer
{
    private static readonly ReadOnlyCollection<MindLevel> _mindLevels;

    static MindLevelsContainer()
    {
        var levels = new List<MindLevel>();

        // Entries must stay in ascending order of their threshold (the second argument), because
        // MindLevelHelper uses index arithmetic and a reverse scan on this list. A first threshold
        // of 0 means any non-negative experience has a current level.
        levels.Add(new MindLevel(0, 0, new[] { UpgradeType.SantaHat, UpgradeType.SantaMustache }));
        levels.Add(new MindLevel(1, 1000, new[] { UpgradeType.AcademHat, UpgradeType.BlueGlasses }));
        levels.Add(new MindLevel(2, 6000,
            new[] { UpgradeType.LensTier1, UpgradeType.CatEars, UpgradeType.DevilHorns, UpgradeType.Nimbus }));
        levels.Add(new MindLevel(3, 24000,
            new[] { UpgradeType.ChaplinHat, UpgradeType.ChaplinMustache, UpgradeType.SmallChip }));
        levels.Add(new MindLevel(4, 59000, new[] { UpgradeType.SimCard, UpgradeType.BigChip, UpgradeType.LensTier2 }));
        levels.Add(new MindLevel(5, 114000,
            new[] { UpgradeType.BlackGlasses, UpgradeType.StylishGlasses, UpgradeType.LikeTattoo }));
        levels.Add(new MindLevel(6, 199000,
            new[] { UpgradeType.ThreeDGlasses, UpgradeType.RedOcular, UpgradeType.HeartTattoo }));
        levels.Add(new MindLevel(7, 324000,
            new[] { UpgradeType.TwoDiods, UpgradeType.BlueOcular, UpgradeType.LampTattoo, UpgradeType.LensTier3 }));
        levels.Add(new MindLevel(8, 499000,
            new[] { UpgradeType.ThreeDiods, UpgradeType.DoubleOcular, UpgradeType.CloverTattoo, UpgradeType.DoveTattoo }));
        levels.Add(new MindLevel(9, 734000,
            new[] { UpgradeType.SimpleVisor, UpgradeType.YinYangTattoo, UpgradeType.DnaTattoo }));
        levels.Add(new MindLevel(10, 1064000,
            new[] { UpgradeType.OcularVisor, UpgradeType.DragonTattoo, UpgradeType.AtomTattoo }));

        _mindLevels = levels.AsReadOnly();
    }

    public static ReadOnlyCollection<MindLevel> GetMindLevels()
    {
        return _mindLevels;
    }
}
