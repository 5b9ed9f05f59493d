/*
 * Builds the animation sequence for a screen and persists the mood that shapes the main, inventory
 * and game sequences. The mood is stored as its enum name under a preference key:
 * SetCurrentMoodType writes it, and GetCurrentMoodType parses it back each time one of those
 * sequences is requested.
 */
using System;
using UnityEngine;

public static class AnimSequenceHelper
{
    private const string MoodTypePref = "mood_type";

    /// <summary>
    /// The result sequences take no mood. Any enum value without a case throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static AnimSequence GetAnimSequence(AnimSequenceType sequenceType)
    {
        switch (sequenceType)
        {
            case AnimSequenceType.Main:
                return new MainScreenAnimSequence(GetCurrentMoodType());
            case AnimSequenceType.Inventory:
                return new InventoryAnimSequence(GetCurrentMoodType());

            case AnimSequenceType.Game:
                return new GameAnimSequence(GetCurrentMoodType());

            case AnimSequenceType.ResultLoose:
                return new ResultLooseAnimSequence();
            case AnimSequenceType.ResultDraw:
                return new ResultDrawAnimSequence();
            case AnimSequenceType.ResultWin:
                return new ResultWinAnimSequence();
            default:
                throw new ArgumentOutOfRangeException("sequenceType", sequenceType, null);
        }
    }

    public static void SetCurrentMoodType(AnimMoodType moodType)
    {
        PrefsHelper.SetString(MoodTypePref, moodType.ToString());
    }

    /// <summary>
    /// Any failure from Enum.Parse, such as a missing or unknown name, falls back to Happy.
    /// </summary>
    public static AnimMoodType GetCurrentMoodType()
    {
        try
        {
            return ((AnimMoodType) Enum.Parse(typeof (AnimMoodType), PrefsHelper.GetString(MoodTypePref, String.Empty)));
        }
        catch (Exception)
        {
            return AnimMoodType.Happy;
        }
    }
}
