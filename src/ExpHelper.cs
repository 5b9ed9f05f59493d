/*
 * Keeps the player's experience total as a hashed preference int; AddExp reads the stored value,
 * adds the amount and writes the sum back.
 */
using UnityEngine;

public static class ExpHelper
{
    public const string PrefExp = "exp";

    public static int GetExp()
    {
        return PrefHashedValContainer.GetInt(PrefExp).Value;
    }

    public static void AddExp(int expCount)
    {
        PrefHashedValContainer.GetInt(PrefExp).Value += expCount;
    }
}
