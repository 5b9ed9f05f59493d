using System;
using UnityEngine;

/// <summary>
/// Plain, unhashed prefs over PlayerPrefs: settings, flags and times. A time never set reads as
/// DateTime.MinValue.
/// </summary>
public static class PrefsHelper
{
	public static string GetString(string key, string defValue)
	{
		return PlayerPrefs.GetString(key, defValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static bool GetBool(string key, bool defValue)
	{
		return PlayerPrefs.GetInt(key, defValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	/// <summary>
	/// Stored as the tick count, which does not fit an int pref.
	/// </summary>
	public static DateTime GetTime(string key)
	{
		return new DateTime(long.Parse(PlayerPrefs.GetString(key, "0")));
	}

	public static void SetTime(string key, DateTime time)
	{
		SetString(key, time.Ticks.ToString());
	}
}
