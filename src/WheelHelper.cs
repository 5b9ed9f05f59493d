/*
 * Rules for the prize wheel. Picks an upgrade to offer and maps smile prizes to money amounts. It
 * also keeps two independent cooldowns, one for free spins and one for video spins. Each spin is
 * blocked for 12 hours after its last use, stored in UTC.
 */
using System;

public static class WheelHelper
{
	public static Upgrade GetBetterUpgrade()
	{
		var upgrades = UpgradesContainer.GetUpgrades();
		// Scans from the end of the catalog, so the last-listed upgrade that is unlocked and not
		// yet owned wins. Returns null if none qualifies.
		for (int i = upgrades.Count - 1; i >= 0; i--)
		{
			Upgrade upgrade = upgrades[i];
			if (UpgradesHelper.IsUnlocked(upgrade) && !UpgradesHelper.IsPurchased(upgrade))
			{
				return upgrade;
			}
		}

		return null;
	}

	public static int GetMoneyPlusValue(PrizeType prizeType)
	{
		switch (prizeType)
		{
			case PrizeType.SmilePlus1:
				return 10;
			case PrizeType.SmilePlus2:
				return 50;
			case PrizeType.SmilePlus3:
				return 100;
			default:
				throw new ArgumentOutOfRangeException("prizeType", prizeType, null);
		}
	}

	public static int GetMoneyMinusValue(PrizeType prizeType)
	{
		switch (prizeType)
		{
			case PrizeType.SmileMinus1:
				return 10;
			case PrizeType.SmileMinus2:
				return 20;
			case PrizeType.SmileMinus3:
				return 50;
			default:
				throw new ArgumentOutOfRangeException("prizeType", prizeType, null);
		}
	}

	private const string PrefUsedForFreeTime = "wheel_used_free_time";
	private const string PrefUsedForVideoTime = "wheel_used_video_time";
	/// <summary>
	/// Twelve hours, in ticks, as the lock length for each spin kind.
	/// </summary>
	public const long WheelBlockTime = 12 * TimeSpan.TicksPerHour;

	public static bool TurnEnabledForFree()
	{
		long usedTimeTicks = PrefsHelper.GetTime(PrefUsedForFreeTime).Ticks;
		return GetLockTimerDeltaTicks(usedTimeTicks) <= 0;
	}

	public static bool TurnEnabledForVideo()
	{
		long usedTimeTicks = PrefsHelper.GetTime(PrefUsedForVideoTime).Ticks;
		return GetLockTimerDeltaTicks(usedTimeTicks) <= 0;
	}

	public static long GetLowestWatchTime()
	{
		// The smaller tick value is the earlier of the two last-use times.
		return Math.Min(PrefsHelper.GetTime(PrefUsedForFreeTime).Ticks, PrefsHelper.GetTime(PrefUsedForVideoTime).Ticks);
	}

	public static void SetUsedForFree()
	{
		PrefsHelper.SetTime(PrefUsedForFreeTime, DateTime.UtcNow);
	}

	public static void SetUsedForVideo()
	{
		PrefsHelper.SetTime(PrefUsedForVideoTime, DateTime.UtcNow);
	}

	private static long GetLockTimerDeltaTicks(long usedTimeTicks)
	{
		// Time left on the lock. Example: used 5 hours ago gives 12h - 5h = 7h, which is locked.
		// Used 13 hours ago gives -1h, so a spin is allowed.
		return WheelBlockTime - (DateTime.UtcNow.Ticks - usedTimeTicks);
	}
}
