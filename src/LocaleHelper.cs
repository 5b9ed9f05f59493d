/*
 * Works out which of two UI locales to use and cycles between them. A saved preference wins only
 * if it is one of the listed locales. Otherwise the device's system language picks "ru" when it is
 * in RuTextLanguages, and "en" in every other case. Switching saves the next locale and then tells
 * TextHelper about it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

public class LocaleHelper
{
	public const string PrefLocale = "locale";

	private static readonly string[] Locales = { "en", "ru" };
	private static readonly SystemLanguage[] RuTextLanguages = { SystemLanguage.Russian, SystemLanguage.Belarusian, SystemLanguage.Ukrainian, SystemLanguage.Kazakh };
	[Obsolete]
	private static readonly ReadOnlyCollection<string> LocalizedTextureSuffixes = new string[] { "_ru" }.ToList().AsReadOnly();

	public static bool IsVk()
	{
		// True when the system language is in RuTextLanguages, whatever locale is saved.
		return Array.IndexOf(RuTextLanguages, Application.systemLanguage) >= 0;
	}

	public static void SwitchToNextLocale()
	{
		SetLocale(GetNextLocale());
	}

	private static void SetLocale(string locale)
	{
		// An unknown locale throws before anything is saved, so this path never stores an unlisted
		// value.
		if (!Locales.Contains(locale))
		{
			throw new SystemException("[LocaleHelper] no locale found: " + locale);
		}

		PrefsHelper.SetString(PrefLocale, locale);
		TextHelper.OnLanguageChanged(locale);
	}

	public static string GetCurrentLocale()
	{
		string locale = PrefsHelper.GetString(PrefLocale, string.Empty);
		if (Locales.Contains(locale)) return locale;

		if (Array.IndexOf(RuTextLanguages, Application.systemLanguage) >= 0)
		{
			return "ru";
		}

		return "en";
	}

	public static string GetNextLocale()
	{
		int indexOf = Array.IndexOf(Locales, GetCurrentLocale());
		// GetCurrentLocale only ever returns a listed locale, so the index is never -1. Example:
		// "ru" is at index 1, (1 + 1) % 2 = 0, so the result is "en".
		return Locales[(indexOf + 1) % Locales.Count()];
	}

	public static string GetCurrentLocaleName()
	{
		return GetCurrentLocale().ToUpper();
	}

	public static string GetNextLocaleName()
	{
		return GetNextLocale().ToUpper();
	}
}
