/*
 * Keeps one looping music track playing across scene loads. The first instance becomes the shared
 * one, reads the enabled flag and adds its own AudioSource; any later copy destroys itself. The
 * last requested track name and volume are stored even while music is disabled, so
 * SetEnabled(true) can resume that track.
 */
using System;
using System.Linq;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	public const string PrefName = "music_enabled";

	[SerializeField] private AudioClip[] _audioClips;

	private static MusicPlayer _instance;

	private bool _enabled;
	private AudioSource _audioSource;
	private string _currentMusicName;
	private float _currentVolume;

	public static MusicPlayer Instance => _instance;

	private void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			_instance = this;
			_enabled = PrefsHelper.GetBool(PrefName, true);
			_audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start()
	{
	}

	public void PlayMusic(string musicName, float volume)
	{
		if (_enabled)
		{
			// Playback restarts only when the track name changes or nothing is playing. Asking
			// again for the track that is already playing changes nothing, not even the volume.
			if (!musicName.Equals(_currentMusicName) || !_audioSource.isPlaying)
			{
				StopMusic();

				try
				{
					// If no clip has a matching name, the clip is set to null.
					_audioSource.clip = _audioClips.FirstOrDefault(audioClip => audioClip.name.Equals(musicName));
					_audioSource.loop = true;
					// The volume is doubled and then clamped: 0.3 gives 0.6, and 0.7 gives 1.0.
					_audioSource.volume = Mathf.Clamp01(volume * 2);
					_audioSource.Play();
				}
				catch (Exception e)
				{
					Debug.LogError(e.Message);
				}
			}
		}

		// Stored even when disabled, so SetEnabled can replay this track later.
		_currentMusicName = musicName;
		_currentVolume = volume;
	}

	public void StopMusic()
	{
		if (_audioSource.isPlaying)
		{
			_audioSource.Stop();
		}
	}

	public void SetEnabled(bool enabled)
	{
		_enabled = enabled;
		PrefsHelper.SetBool(PrefName, enabled);

		if (enabled && _currentMusicName != null)
		{
			PlayMusic(_currentMusicName, _currentVolume);
		}
		else
		{
			StopMusic();
		}
	}

	public bool IsEnabled()
	{
		return _enabled;
	}
}
