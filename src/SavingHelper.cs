using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Persistent singleton that saves the hashed progress to a file under persistentDataPath and loads
/// it back.
/// </summary>
public class SavingHelper : MonoBehaviour
{
	private const string SaveFileName = "save.json";

	public delegate void CompleteHandler(bool success);

	private static SavingHelper _instance;

	public static SavingHelper Instance => _instance;

	private static string SavePath => Path.Combine(Application.persistentDataPath, SaveFileName);

	private void Awake()
	{
		// A duplicate arriving with a later scene destroys itself.
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// Replaces any earlier save.
	/// </summary>
	public void SaveGame(CompleteHandler handler)
	{
		bool success = false;
		try
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(SavePath, PrefHashedValContainer.ToJsonString());
			success = true;
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message);
		}

		handler(success);
	}

	/// <summary>
	/// Fails when there is no save or it cannot be read.
	/// </summary>
	public void LoadGame(CompleteHandler handler)
	{
		bool success = false;
		try
		{
			success = File.Exists(SavePath) && PrefHashedValContainer.LoadFromJsonString(File.ReadAllText(SavePath));
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message);
		}

		handler(success);
	}
}
