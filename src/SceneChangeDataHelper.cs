using System.Collections.Generic;

/// <summary>
/// Objects handed from one scene to the next by key; the scene that reads them forgets them all.
/// </summary>
public static class SceneChangeDataHelper
{
	private static readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

	public static void AddObject(string key, object obj)
	{
		_objects[key] = obj;
	}

	/// <summary>
	/// Null when nothing was handed over under that key, as when a scene is started directly.
	/// </summary>
	public static object GetObject(string key)
	{
		object obj;
		return _objects.TryGetValue(key, out obj) ? obj : null;
	}

	public static void OnSceneDataRead()
	{
		_objects.Clear();
	}
}
