/*
 * Shows one common upgrade slot: setting Upgrade redraws the slot at once, and InventorySlotType
 * tells callers which stored inventory slot to update.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonInventorySlot : MonoBehaviour {

	[SerializeField] 
	Image _img;

	[SerializeField] 
	LocalizedText _txtName;



	private InventorySlotType _inventorySlotType;

	
	private Upgrade _upgrade;


	public InventorySlotType InventorySlotType {
		get {
			return _inventorySlotType;
		}
		set {
			_inventorySlotType = value;
		}
	}


	public Upgrade Upgrade {
		get {
			return _upgrade;
		}
		set {
			_upgrade = value;
			UpdateData();
		}
	}

	public Vector3 ImagePosition {
		get {
			return _img.GetComponent<RectTransform>().position;
		}
	}


	/// <summary>
	/// A null upgrade hides the image and blanks the title; otherwise the sprite is loaded from
	/// Resources under ui/upgrades/.
	/// </summary>
	public void UpdateData() {
		// update image
		if (_upgrade != null) {
			_img.gameObject.SetActive(true);
			_img.sprite = Resources.Load<Sprite>("ui/upgrades/" + _upgrade.SpriteName);
			_txtName.SetText(_upgrade.TitleKey);
		} else {
			_img.gameObject.SetActive(false);
			_txtName.SetText(string.Empty);
		}
	}

}
