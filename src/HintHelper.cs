/*
 * Stores each hint type's remaining count as a hashed preference int. It also stores the UTC time
 * of the last hint-for-video watch, from which the remaining block countdown is computed.
 */
using System;

public static class HintHelper
{
    private const string PrefHintForVideoWatchTime = "hint_for_video_watch_time";
    private const long VideoBlockTimeTicks = Constants.TicksPerHour;

    public static int GetHintsCount(HintType hintType)
    {
        return PrefHashedValContainer.GetInt(StaticHintTypeData.GetAllPrefName(hintType)).Value;
    }

    public static void SetHintsCount(HintType hintType, int count)
    {
        PrefHashedValContainer.GetInt(StaticHintTypeData.GetAllPrefName(hintType)).Value = count;
    }

    public static void AddHintsCount(HintType hintType, int count)
    {
        PrefHashedValContainer.GetInt(StaticHintTypeData.GetAllPrefName(hintType)).Value += count;
    }

    public static DateTime GetHintForVideoWatchTime()
    {
        return PrefsHelper.GetTime(PrefHintForVideoWatchTime);
    }

    public static void SetHintForVideoWatchTime()
    {
        PrefsHelper.SetTime(PrefHintForVideoWatchTime, DateTime.UtcNow);
    }

    /// <summary>
    /// Returns the block length minus the time elapsed since the watch. For a 100-tick block
    /// watched 30 ticks ago the result is 70; the shop treats zero or less as unblocked.
    /// </summary>
    public static long GetTimerDeltaTicks(long watchVideoTimeTicks)
    {
        return VideoBlockTimeTicks - (DateTime.UtcNow.Ticks - watchVideoTimeTicks);
    }
}
