using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One hashed value per pref name, cached. Each value is stored in PlayerPrefs with its hash under
/// the name plus "_hash", so a value changed outside the game fails its check; the names of all
/// values stored are kept in a pref of their own, for Reset and for the save. A stored value that
/// fails its check when first read is set back to its default and stored so.
/// </summary>
public static class PrefHashedValContainer
{
	private const string HashSuffix = "_hash";
	private const string IntNamesPref = "hashed_int_names";
	private const string StringNamesPref = "hashed_string_names";
	private const char NamesSeparator = '\n';

	private static readonly Dictionary<string, PrefHashedInt> _ints = new Dictionary<string, PrefHashedInt>();
	private static readonly Dictionary<string, PrefHashedString> _strings = new Dictionary<string, PrefHashedString>();

	private static string _cachedDataPath;

	public static PrefHashedInt GetInt(string prefName)
	{
		CheckDataPath();
		PrefHashedInt val;
		if (!_ints.TryGetValue(prefName, out val))
		{
			val = new PrefHashedInt(PlayerPrefs.GetInt(prefName, 0), PlayerPrefs.GetString(prefName + HashSuffix, string.Empty), "0", prefName, OnIntChanged);
			_ints.Add(prefName, val);
			try
			{
				val.Value.ToString();
			}
			catch (SystemException)
			{
				val.Value = val.GetDefaultVal();
			}
		}

		return val;
	}

	public static PrefHashedString GetString(string prefName)
	{
		CheckDataPath();
		PrefHashedString val;
		if (!_strings.TryGetValue(prefName, out val))
		{
			val = new PrefHashedString(PlayerPrefs.GetString(prefName, string.Empty), PlayerPrefs.GetString(prefName + HashSuffix, string.Empty), string.Empty, prefName, OnStringChanged);
			_strings.Add(prefName, val);
			try
			{
				val.Value.ToString();
			}
			catch (SystemException)
			{
				val.Value = string.Empty;
			}
		}

		return val;
	}

	/// <summary>
	/// Sets every hashed value, stored or cached, back to its default; objects already handed out
	/// see the change.
	/// </summary>
	public static void Reset()
	{
		CheckDataPath();
		foreach (var name in GetNames(IntNamesPref).Union(_ints.Keys).ToList())
		{
			GetInt(name).Value = GetInt(name).GetDefaultVal();
		}

		foreach (var name in GetNames(StringNamesPref).Union(_strings.Keys).ToList())
		{
			GetString(name).Value = string.Empty;
		}
	}

	/// <summary>
	/// Every hashed value stored, with its hash as stored, so a tampered value stays tampered.
	/// </summary>
	public static string ToJsonString()
	{
		var ints = GetNames(IntNamesPref).Select(name => ToJsonEntry(name, PlayerPrefs.GetInt(name, 0).ToString()));
		var strings = GetNames(StringNamesPref).Select(name => ToJsonEntry(name, Quote(PlayerPrefs.GetString(name, string.Empty))));
		return "{\"ints\":[" + string.Join(",", ints) + "],\"strings\":[" + string.Join(",", strings) + "]}";
	}

	/// <summary>
	/// Replaces all hashed values by those of a ToJsonString text; false, with nothing changed, when
	/// the text is not one. Values are read again from prefs on their next use.
	/// </summary>
	public static bool LoadFromJsonString(string json)
	{
		SavedValues saved;
		try
		{
			saved = JsonUtility.FromJson<SavedValues>(json);
		}
		catch (Exception)
		{
			return false;
		}

		if (saved.ints == null || saved.strings == null)
		{
			return false;
		}

		Reset();
		foreach (var entry in saved.ints)
		{
			PlayerPrefs.SetInt(entry.name, entry.value);
			Store(IntNamesPref, entry.name, entry.hash);
		}

		foreach (var entry in saved.strings)
		{
			PlayerPrefs.SetString(entry.name, entry.value);
			Store(StringNamesPref, entry.name, entry.hash);
		}

		_ints.Clear();
		_strings.Clear();
		return true;
	}

	/// <summary>
	/// PlayerPrefs live under persistentDataPath, so values cached for another folder are dropped.
	/// </summary>
	private static void CheckDataPath()
	{
		if (_cachedDataPath != Application.persistentDataPath)
		{
			_ints.Clear();
			_strings.Clear();
			_cachedDataPath = Application.persistentDataPath;
		}
	}

	private static void OnIntChanged(PrefHashedInt prefHashedInt)
	{
		PlayerPrefs.SetInt(prefHashedInt.PrefName, prefHashedInt.Value);
		Store(IntNamesPref, prefHashedInt.PrefName, prefHashedInt.Hash);
	}

	private static void OnStringChanged(PrefHashedString prefHashedString)
	{
		PlayerPrefs.SetString(prefHashedString.PrefName, prefHashedString.Value);
		Store(StringNamesPref, prefHashedString.PrefName, prefHashedString.Hash);
	}

	private static void Store(string namesPref, string prefName, string hash)
	{
		PlayerPrefs.SetString(prefName + HashSuffix, hash);
		if (!GetNames(namesPref).Contains(prefName))
		{
			PlayerPrefs.SetString(namesPref, PlayerPrefs.GetString(namesPref, string.Empty) + prefName + NamesSeparator);
		}
	}

	private static string[] GetNames(string namesPref)
	{
		return PlayerPrefs.GetString(namesPref, string.Empty).Split(new[] { NamesSeparator }, StringSplitOptions.RemoveEmptyEntries);
	}

	private static string ToJsonEntry(string name, string jsonValue)
	{
		return "{\"name\":" + Quote(name) + ",\"value\":" + jsonValue + ",\"hash\":" + Quote(PlayerPrefs.GetString(name + HashSuffix, string.Empty)) + "}";
	}

	private static string Quote(string text)
	{
		return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
	}

	[Serializable]
	private struct SavedInt
	{
		public string name;
		public int value;
		public string hash;
	}

	[Serializable]
	private struct SavedString
	{
		public string name;
		public string value;
		public string hash;
	}

	[Serializable]
	private struct SavedValues
	{
		public SavedInt[] ints;
		public SavedString[] strings;
	}
}
