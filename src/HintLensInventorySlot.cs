/*
 * One hint indicator on the lens slot: Active and Count are write-only and each set redraws; Start
 * redraws once for the serialized defaults.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HintLensInventorySlot : MonoBehaviour {

	[SerializeField] 
	private Sprite _activeSprite;

	[SerializeField] 
	private Sprite _notActiveSprite;

	[SerializeField] 
	Text _txtCount;

	[SerializeField] 
	Image _imgHint;


	[SerializeField] 
	private HintType _hintType;


	private bool _active;

	private int _count;


	public bool Active {
		set {
			_active = value;
			UpdateData();
		}
	}

	public int Count {
		set {
			_count = value;
			UpdateData();
		}
	}


	public HintType HintType { 
		get {
			return _hintType;
		}
	}

	void Start () {
		UpdateData();
	}
	
	/// <summary>
	/// An inactive slot shows no count and the inactive sprite, whatever Count holds.
	/// </summary>
	public void UpdateData() {
		// text
		if (_active) {
			_txtCount.text = "x" + _count;
		} else {
			_txtCount.text = string.Empty;
		}

		// image hint
		_imgHint.sprite = _active ? _activeSprite : _notActiveSprite;
	}

}
