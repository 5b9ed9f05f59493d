/*
 * Draws a bar made of a fixed number of segments. Start clones the first segment and its
 * background along x, and SetProgress turns on the segments that correspond to a 0–1 fraction.
 * Progress set before Start is stored and applied once the segments exist.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
	[SerializeField]
	private GameObject _progressItemBack;
	[SerializeField]
	private GameObject _progressItem;
	[SerializeField]
	private Text _progressPercentText;

	[SerializeField]
	private float _itemsOffset = 0.19f;
	[SerializeField]
	private int _itemsCount = 20;

	private List<GameObject> _progressItems;

	private bool _initialized;
	/// <summary>
	/// A negative value means no progress has been set yet, so Start does not apply one.
	/// </summary>
	private float _progress = -1f;

	private void Start()
	{
		Vector3 firstItemPosition = _progressItem.GetComponent<RectTransform>().position;

		_progressItems = new List<GameObject>();
		_progressItems.Add(_progressItem);
		// Each segment i is placed at the first segment's x plus i times the offset; with the
		// defaults, segment 3 sits 0.57 to the right. The first segment is reused, so only the
		// other segments are cloned.
		while (_progressItems.Count < _itemsCount)
		{
			Vector3 itemPosition = new Vector3(firstItemPosition.x + _progressItems.Count * _itemsOffset, firstItemPosition.y, firstItemPosition.z);

			GameObject item = Instantiate(_progressItemBack);
			item.GetComponent<RectTransform>().position = itemPosition;
			item.GetComponent<RectTransform>().transform.SetParent(_progressItemBack.transform.parent);

			GameObject itemClone = Instantiate(_progressItem);
			itemClone.GetComponent<RectTransform>().position = itemPosition;
			itemClone.GetComponent<RectTransform>().transform.SetParent(_progressItem.transform.parent);

			_progressItems.Add(itemClone);
		}
		_initialized = true;
		if (_progress >= 0)
		{
			SetProgress(_progress);
		}
	}

	public void SetProgress(float progress)
	{
		_progress = progress;
		if (_initialized)
		{
			// The count is truncated. For example, 20 segments at 0.47 gives 9.4, so 9 segments
			// are shown; a value outside 0–1 is clamped first.
			int visibleItemsCount = (int)(_itemsCount * Mathf.Clamp01(progress));
			for (int i = 0; i < _progressItems.Count; i++)
			{
				_progressItems[i].SetActive(i < visibleItemsCount);
			}
			if (_progressPercentText != null)
			{
				// The percent text uses the unclamped value, so an input of 1.2 shows "120%" while
				// every segment is lit.
				_progressPercentText.text = (int)(progress * 100) + "%";
			}
		}
	}

	private void Update()
	{
	
	}
}
