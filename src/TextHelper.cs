/*
 * Looks up localized text by key from one table, filled from every text asset under
 * languages/<locale> in Resources. The table loads lazily on the first lookup using LocaleHelper's
 * current locale, and OnLanguageChanged forces a reload. Missing keys come back unchanged.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class TextHelper
{
  private const string DefaultLocaleFolder = "en";

  private const string Folder = "languages/";

  private static Dictionary<string, string> _textTable;

  private static string _loadedLocaleFolder;

  private static void LoadLanguage(string localeFolder)
  {
    if (localeFolder == null)
    {
      localeFolder = TextHelper.DefaultLocaleFolder;
    }

    // Repeated calls for the loaded locale return without touching the table.
    if (TextHelper._loadedLocaleFolder == localeFolder)
    {
      return;
    }

    Debug.Log("[TextHelper] load: " + localeFolder);

    if (TextHelper._textTable == null)
    {
      TextHelper._textTable = new Dictionary<string, string>();
    }
    else
    {
      TextHelper._textTable.Clear();
    }

    // Each asset is cast to TextAsset, so any other asset type in the folder throws
    // InvalidCastException; all the files feed one table.
    Object[] assets = Resources.LoadAll(TextHelper.Folder + localeFolder);
    for (int i = 0; i < assets.Length; i++)
    {
      TextAsset textAsset = (TextAsset) assets[i];
      PropertiesUtils.Load(TextHelper._textTable, new MemoryStream(textAsset.bytes));
    }

    TextHelper._loadedLocaleFolder = localeFolder;
  }

  public static void OnLanguageChanged(string localeFolder)
  {
    if (TextHelper._textTable != null)
    {
      TextHelper._textTable.Clear();
    }

    // Clearing the remembered locale makes LoadLanguage reload even when the new locale equals the
    // old one.
    TextHelper._loadedLocaleFolder = null;
    TextHelper.LoadLanguage(localeFolder);
  }

  private static void CheckAndLoadIfNeeded()
  {
    // An empty table leads to a LoadLanguage call on each lookup, which returns early if the
    // current locale is already the loaded one.
    if (TextHelper._textTable == null || TextHelper._textTable.Count == 0)
    {
      TextHelper.LoadLanguage(LocaleHelper.GetCurrentLocale());
    }
  }

  public static string GetText(string key)
  {
    TextHelper.CheckAndLoadIfNeeded();
    if (key != null && TextHelper._textTable.ContainsKey(key))
    {
      return TextHelper._textTable[key];
    }

    // Null or unknown keys fall through, so GetText("x") with no entry returns "x".
    return key;
  }

  public static List<string> GetText(IEnumerable<string> keys)
  {
    TextHelper.CheckAndLoadIfNeeded();
    List<string> list = new List<string>();
    foreach (string key in keys)
    {
      if (key != null && TextHelper._textTable.ContainsKey(key))
      {
        list.Add(TextHelper._textTable[key]);
      }
      else
      {
        list.Add(key);
      }
    }

    return list;
  }
}
