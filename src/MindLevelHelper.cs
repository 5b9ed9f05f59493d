/*
 * Turns the experience total from ExpHelper into positions in the ordered level table from
 * MindLevelsContainer. The current level is the highest one whose threshold the experience
 * reaches. The previous-level, next-level, top-level and progress queries all locate that level by
 * its index in the same list, so they rely on the table being sorted by ascending Exp.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public static class MindLevelHelper
{
    public static MindLevel GetPrevLevel()
    {
        ReadOnlyCollection<MindLevel> levels = MindLevelsContainer.GetMindLevels();
        MindLevel currentLevel = GetCurrentLevel();
        // IndexOf of a null current level is -1, which fails this test, so both the first level
        // and experience below every threshold give null.
        if (levels.IndexOf(currentLevel) > 0)
            return levels[levels.IndexOf(currentLevel) - 1];
        return null;
    }

    public static MindLevel GetCurrentLevel()
    {
        return GetCurrentLevel(ExpHelper.GetExp());
    }

    public static MindLevel GetCurrentLevel(int exp)
    {
        ReadOnlyCollection<MindLevel> levels = MindLevelsContainer.GetMindLevels();
        // Scans from the top, so the first hit is the highest threshold reached: 7000 exp passes
        // levels 10 down to 3 and stops at 2 (6000). Below every threshold it returns null.
        for (int i = levels.Count - 1; i >= 0; i--)
        {
            if (exp >= levels[i].Exp)
                return levels[i];
        }

        return null;
    }

    public static MindLevel GetNextLevel()
    {
        return GetNextLevel(ExpHelper.GetExp());
    }

    public static MindLevel GetNextLevel(int exp)
    {
        ReadOnlyCollection<MindLevel> levels = MindLevelsContainer.GetMindLevels();
        MindLevel currentLevel = GetCurrentLevel(exp);
        // At the last level the index is Count - 1, so null is returned; a null current level has
        // index -1, so the first level is returned.
        if (levels.IndexOf(currentLevel) < levels.Count - 1)
            return levels[levels.IndexOf(currentLevel) + 1];
        return null;
    }

    public static bool IsTopLevel()
    {
        ReadOnlyCollection<MindLevel> levels = MindLevelsContainer.GetMindLevels();
        return GetCurrentLevel() == levels[levels.Count - 1];
    }

    public static float GetProgress()
    {
        return GetProgress(ExpHelper.GetExp());
    }

    public static float GetProgress(int exp)
    {
        ReadOnlyCollection<MindLevel> levels = MindLevelsContainer.GetMindLevels();
        MindLevel currentLevel = GetCurrentLevel(exp);
        if (currentLevel == levels[levels.Count - 1])
        {
            // At the top level, progress is exp divided by the top threshold, so it is at least 1
            // and keeps growing past it.
            return (float)exp / levels[levels.Count - 1].Exp;
        }

        MindLevel nextLevel = GetNextLevel(exp);
        // Fraction through the current band: 7000 exp, between 6000 and 24000, gives 1000 / 18000
        // ≈ 0.056.
        return (exp - currentLevel.Exp) / (float)(nextLevel.Exp - currentLevel.Exp);
    }

    public static ReadOnlyCollection<MindLevel> GetUnlockedLevels()
    {
        var unlockedMindLevels = new List<MindLevel>();

        ReadOnlyCollection<MindLevel> mindLevels = MindLevelsContainer.GetMindLevels();
        var exp = ExpHelper.GetExp();
        for (int i = 0; i < mindLevels.Count; i++)
        {
            if (exp >= mindLevels[i].Exp)
            {
                unlockedMindLevels.Add(mindLevels[i]);
            }
        }

        return unlockedMindLevels.AsReadOnly();
    }

    public static MindLevel GetMindLevelForUpgrade(Upgrade upgrade)
    {
        foreach (var level in MindLevelsContainer.GetMindLevels())
        {
            // Returns the first level that lists the type, and throws if no level does.
            if (level.UpgradeTypes.Contains(upgrade.Type))
                return level;
        }

        throw new SystemException("No mind level found for upgrade:" + upgrade.Type);
    }
}
