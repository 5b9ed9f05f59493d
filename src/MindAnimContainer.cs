/*
 * Keeps one animation prefab for the current mind level inside this UI container and replaces it
 * when the level changes. With auto choice on, the level comes from MindLevelHelper at start and
 * on each "DataUpdated" message. Each new instance is parented, scaled and given its level, the
 * cached sound state and any stored AnimSequence.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MindAnimContainer : MonoBehaviour
{
	[SerializeField]
	private GameObject _mind01Prefab;

	[SerializeField]
	private GameObject _mind02Prefab;

	[SerializeField]
	private GameObject _mind03Prefab;

	[SerializeField]
	private GameObject _mind04Prefab;

	[SerializeField]
	private GameObject _mind05Prefab;

	[SerializeField]
	private GameObject _mind06Prefab;

	[SerializeField]
	private GameObject _mind07Prefab;

	[SerializeField]
	private GameObject _mind08Prefab;

	[SerializeField]
	private GameObject _mind09Prefab;

	[SerializeField]
	private GameObject _mind10Prefab;

	/// <summary>
	/// Last count reported by the dialog container, cached so a replacement animation gets the same
	/// sound state.
	/// </summary>
	private int _activeDialogsCount;

	private GameObject _mindAnimation;

	private AnimSequence _animSequence;

	[SerializeField]
	private float _scale = 1f;

	[SerializeField]
	private bool _autoLevelChoose = true;

	private MindLevel _mindLevel;

	private void Start()
	{
		if (_autoLevelChoose)
		{
			SetCurrentAnimLevel(MindLevelHelper.GetCurrentLevel());
		}
		Messenger.AddListener("DataUpdated", OnDataUpdated);
		CommonScene commonScene = GetComponentInParent<CommonScene>();
		if (commonScene != null)
		{
			// The parent scene's dialog container reports the active dialog count here; OnDestroy
			// removes the handler.
			commonScene.DialogContainer.AddActiveDialogsCountChangeHandler(UpdateSoundEnableState);
		}
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener("DataUpdated", OnDataUpdated);
		CommonScene commonScene = GetComponentInParent<CommonScene>();
		if (commonScene != null)
		{
			commonScene.DialogContainer.RemoveActiveDialogsCountChangeHandler(UpdateSoundEnableState);
		}
	}

	public void UpdateUpgradeVisibility()
	{
		if (_mindAnimation != null)
		{
			_mindAnimation.GetComponent<MindAnimController>().UpdateUpgradeVisibility();
		}
	}

	public void SetCurrentAnimLevel(MindLevel mindLevel)
	{
		// An unchanged level returns early, so data updates don't recreate an identical animation.
		if (mindLevel == _mindLevel)
		{
			return;
		}
		_mindLevel = mindLevel;
		if (_mindAnimation != null)
		{
			UnityEngine.Object.Destroy(_mindAnimation);
		}
		_mindAnimation = UnityEngine.Object.Instantiate(GetAppropriateAnimPrefab(mindLevel));
		_mindAnimation.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
		// Scale is set after parenting, so it is local to this container.
		_mindAnimation.GetComponent<RectTransform>().localScale = new Vector3(_scale, _scale, 1f);
		_mindAnimation.GetComponent<MindAnimController>().MindLevel = mindLevel;
		// The handler runs only when the count changes, so the cached count is reapplied to the
		// new instance.
		UpdateSoundEnableState(_activeDialogsCount);
		TrySetupAnimSequence();
	}

	public AnimSequence AnimSequence
	{
		// The sequence is stored because it may arrive before any animation exists.
		set
		{
			_animSequence = value;
			TrySetupAnimSequence();
		}
	}

	public void OnDataUpdated()
	{
		if (_autoLevelChoose)
		{
			SetCurrentAnimLevel(MindLevelHelper.GetCurrentLevel());
		}
	}

	public void UpdateSoundEnableState(int count)
	{
		_activeDialogsCount = count;
		if (!(_mindAnimation == null))
		{
			// With _scale 0.5 the animation stays muted even when count is 0.
			if (count == 0 && _scale > 0.7)
			{
				_mindAnimation.GetComponent<MindAnimController>().SoundEnabled = true;
			}
			else
			{
				_mindAnimation.GetComponent<MindAnimController>().SoundEnabled = false;
			}
		}
	}

	private void TrySetupAnimSequence()
	{
		if (!(_mindAnimation == null) && _animSequence != null)
		{
			_mindAnimation.GetComponent<MindAnimController>().AnimSequence = _animSequence;
		}
	}

	private GameObject GetAppropriateAnimPrefab(MindLevel mindLevel)
	{
		switch (mindLevel.Number)
		{
		// Levels 0 and 1 share the first prefab; numbers outside 0 to 10 throw ArgumentException.
		case 0:
		case 1:
			return _mind01Prefab;
		case 2:
			return _mind02Prefab;
		case 3:
			return _mind03Prefab;
		case 4:
			return _mind04Prefab;
		case 5:
			return _mind05Prefab;
		case 6:
			return _mind06Prefab;
		case 7:
			return _mind07Prefab;
		case 8:
			return _mind08Prefab;
		case 9:
			return _mind09Prefab;
		case 10:
			return _mind10Prefab;
		default:
			throw new ArgumentException();
		}
	}
}
