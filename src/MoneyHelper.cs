/*
 * Reads and changes the coin total kept in the hashed int preference "money".
 */
using System;

public static class MoneyHelper
{
    public const string PrefMoney = "money";

    public static int GetMoney()
    {
        return PrefHashedValContainer.GetInt(PrefMoney).Value;
    }

    public static void AddMoney(int moneyCount)
    {
        var val = PrefHashedValContainer.GetInt(PrefMoney);
        // Clamped at zero, so spending more than the balance leaves 0.
        val.Value = Math.Max(val.Value + moneyCount, 0);
    }
}
