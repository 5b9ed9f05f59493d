using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Persistent singleton that plays sounds by name from Resources, several at once, while sound is
/// on.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
	public const string PrefName = "sound_enabled";

	private static SoundPlayer _instance;

	private bool _enabled;
	private readonly List<AudioSource> _audioSources = new List<AudioSource>();

	public static SoundPlayer Instance => _instance;

	private void Awake()
	{
		// A duplicate arriving with a later scene destroys itself so only the first instance plays.
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			_instance = this;
			_enabled = PrefsHelper.GetBool(PrefName, true);
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// Each sound gets a free source, so sounds overlap. A looping sound asked for again while it
	/// plays keeps playing instead of restarting.
	/// </summary>
	public void PlaySound(string soundName, float volume, bool loop = false)
	{
		if (!_enabled)
		{
			return;
		}

		var clip = Resources.Load<AudioClip>(Constants.SoundsFolder + soundName);
		if (loop && _audioSources.Any(source => source.isPlaying && source.loop && source.clip == clip))
		{
			return;
		}

		var audioSource = _audioSources.FirstOrDefault(source => !source.isPlaying);
		if (audioSource == null)
		{
			audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			_audioSources.Add(audioSource);
		}

		// A missing clip leaves the source silent.
		audioSource.clip = clip;
		audioSource.loop = loop;
		audioSource.volume = Mathf.Clamp01(volume);
		audioSource.Play();
	}

	public void StopPlayingSounds()
	{
		foreach (var audioSource in _audioSources.Where(source => source.isPlaying))
		{
			audioSource.Stop();
		}
	}

	public void SetEnabled(bool enabled)
	{
		_enabled = enabled;
		PrefsHelper.SetBool(PrefName, enabled);

		if (!enabled)
		{
			StopPlayingSounds();
		}
	}

	public bool IsEnabled()
	{
		return _enabled;
	}
}
