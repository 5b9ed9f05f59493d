/*
 * One row of the hint panel: setting Hint loads its sprite and localized texts, shows how many
 * hints remain to take, and picks the take button's sprite and label from the inventory limits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HintInventoryItem : MonoBehaviour {

	[SerializeField] 
	Image _img;

	[SerializeField] 
	LocalizedText _txtTitle;

	[SerializeField] 
	LocalizedText _txtDescription;

	[SerializeField] 
	Text _txtCount;

	[SerializeField] 
	Button _btnTake;

	[SerializeField] 
	Sprite _lockedButtonSprite;

	[SerializeField] 
	Sprite _unlockedFilledButtonSprite;

	[SerializeField] 
	Sprite _unlockedEmptyButtonSprite;

	[SerializeField] 
	Sprite _unlockedActiveButtonSprite;
	

	private Hint _hint;


	public Hint Hint {
		get {
			return _hint;
		}
		set {
			_hint = value;
			UpdateData();
		}
	}

	public Vector3 ImagePosition {
		get {
			return _img.GetComponent<RectTransform>().position;
		}
	}


	public void UpdateData() {
		// img
		_img.sprite = Resources.Load<Sprite>("ui/hints/" + _hint.SpriteName);

		// title, description
		_txtTitle.SetText(_hint.TitleKey);
		_txtDescription.SetText(_hint.DescriptionKey);

		// count and button
		int hintCount = HintHelper.GetHintsCount(_hint.Type) - InventoryHelper.GetActiveHintCount(_hint.Type);
		// hintCount is hints owned minus hints already active; with 5 owned and 2 active the label
		// reads x3.
		_txtCount.text = "x" + hintCount;
		// The checks run in priority order: a maximum of 0 means locked, reaching the maximum
		// means filled, nothing left means empty, else the hint can be taken; the same order is
		// used by InventoryDialogController.OnHintItemClicked.
		if (InventoryHelper.GetMaxActiveHintsCount(_hint.Type) == 0) {
			_btnTake.image.overrideSprite = _lockedButtonSprite;
			_btnTake.GetComponentInChildren<LocalizedText>().SetText("DialogInventory_locked");
		} else if (InventoryHelper.GetMaxActiveHintsCount(_hint.Type) == InventoryHelper.GetActiveHintCount(_hint.Type)) {
			_btnTake.image.overrideSprite = _unlockedFilledButtonSprite;
			_btnTake.GetComponentInChildren<LocalizedText>().SetText("DialogInventory_filled");
		} else if (hintCount <= 0) {
			_btnTake.image.overrideSprite = _unlockedEmptyButtonSprite;
			_btnTake.GetComponentInChildren<LocalizedText>().SetText("DialogInventory_empty");
		}  else {
			_btnTake.image.overrideSprite = _unlockedActiveButtonSprite;
			_btnTake.GetComponentInChildren<LocalizedText>().SetText("DialogInventory_take");
		}
	}

}
