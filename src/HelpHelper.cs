/*
 * Records for each help type whether its hint has been shown, as a bool preference keyed by the
 * prefix plus the enum name, defaulting to false.
 */
using UnityEngine;

public static class HelpHelper
{
    private const string PrefName = "hint_shown_";

    public static bool IsShown(HelpType helpType)
    {
        return PrefsHelper.GetBool(PrefName + helpType, false);
    }

    public static void SetShown(HelpType helpType, bool shown)
    {
        PrefsHelper.SetBool(PrefName + helpType, shown);
    }
}
