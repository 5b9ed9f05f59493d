/*
 * Runs the inventory dialog, where purchased upgrades go into two common slots, a lens slot or
 * special slots, and hints go onto the lens. Start fills the slots from InventoryHelper and builds
 * both item lists from pooled copies of a hidden sample row. Each click first checks the rules and
 * shows a toast on failure; otherwise MoveObject plays a flying-sprite animation, and upgrade
 * changes are stored only in its completion callback. Stored slot changes go through
 * OnSlotChanged, and OnDestroy broadcasts InventoryUpdated if anything changed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text;

public class InventoryDialogController : DialogController {

	[SerializeField] private GameObject _upgradeItemsPanel;
	[SerializeField] private GameObject _hintItemsPanel;
	[SerializeField] private GameObject _upgradeItemSample;
	[SerializeField] private GameObject _hintItemSample;

	[SerializeField] 
	CommonInventorySlot _slot1;

	[SerializeField] 
	CommonInventorySlot _slot2;

	[SerializeField] 
	LocalizedText _txtSetName;

	[SerializeField] 
	LocalizedText _txtUpgradesDescription;

	[SerializeField] 
	LensInventorySlot _lensInventorySlot;

	[SerializeField] 
	GameObject _moveableObject;

	[SerializeField] 
	Color _setBonusTextColor;

	/// <summary>
	/// Pools of row objects; index 0 is always the sample itself, reused as the first row.
	/// </summary>
	private List<GameObject> _upgradeItems;
	private List<GameObject> _hintItems;

	private GameObject _visibleItemsPanel;

	/// <summary>
	/// Common slot chosen for the last upgrade click; GetActiveCommonSlot uses it to alternate
	/// replacements when both slots are full.
	/// </summary>
	private CommonInventorySlot _lastAppliedCommonSlot;

	private bool _inventoryChanged = false;




	protected override void Start () {
		base.Start();

		this.GetComponentInChildren<MindAnimContainer>().AnimSequence = AnimSequenceHelper.GetAnimSequence(AnimSequenceType.Inventory);

		// slots
		_slot1.Upgrade = InventoryHelper.GetActiveUpgrade(InventorySlotType.CommonSlot1);
		_slot1.InventorySlotType = InventorySlotType.CommonSlot1;
		_slot2.Upgrade = InventoryHelper.GetActiveUpgrade(InventorySlotType.CommonSlot2);
		_slot2.InventorySlotType = InventorySlotType.CommonSlot2;
		_lensInventorySlot.Upgrade = InventoryHelper.GetActiveUpgrade(InventorySlotType.LensSlot);

		// bonuses description
		UpdateBonusesInfo();

		// upgrade items
		_visibleItemsPanel = _upgradeItemsPanel;
		// The sample is hidden before pooling; the fill methods activate only the rows they
		// assign.
		_upgradeItemSample.SetActive(false);
		_upgradeItems = new List<GameObject>() { _upgradeItemSample };
		UpdateCreateUpgradeItems();

		// hint items
		_hintItemSample.SetActive(false);
		_hintItems = new List<GameObject>() { _hintItemSample };
		UpdateCreateHintItems();

		// The moveable object is only a template for MoveObject clones, so it stays hidden.
		_moveableObject.SetActive(false);
	}

	/// <summary>
	/// Listeners hear about inventory changes once, on destruction, and only if OnSlotChanged set
	/// _inventoryChanged.
	/// </summary>
	private void OnDestroy() {
		if (_inventoryChanged) {
			Messenger.Broadcast("InventoryUpdated");
		}
	}


//////////////////////////////////
//      Upgrade Items Panel     //
//////////////////////////////////

	private void UpdateCreateUpgradeItems() {
		Transform itemSampleTransform = _upgradeItemSample.GetComponent<RectTransform>().parent;
		List<Upgrade> upgrades = new List<Upgrade>(UpgradesHelper.GetUnlockedUpgradesAndNextLevel());
		List<Upgrade> activeUpgrades = InventoryHelper.GetActiveUpgrades();

		// sort!
		upgrades.Sort((Upgrade upgrade1, Upgrade upgrade2) => {
			// Order: unlocked before locked; within the same lock state, purchased before
			// unpurchased; two purchased upgrades put inactive before active, then compare by
			// level; two unpurchased compare by level. So an unlocked, purchased, unequipped
			// upgrade precedes an unlocked, equipped one.
			if (UpgradesHelper.IsUnlocked(upgrade1) && !UpgradesHelper.IsUnlocked(upgrade2)) {
				return -1;
			} else if (!UpgradesHelper.IsUnlocked(upgrade1) && UpgradesHelper.IsUnlocked(upgrade2)) {
				return 1;
			} else {
				if (UpgradesHelper.IsPurchased(upgrade1) && UpgradesHelper.IsPurchased(upgrade2)) {
					if (activeUpgrades.Contains(upgrade1) && !activeUpgrades.Contains(upgrade2)) {
						return 1;
					} else if (!activeUpgrades.Contains(upgrade1) && activeUpgrades.Contains(upgrade2)) {
						return -1;
					} else {
						return ModelUtils.CompareUpgradesByLevel(upgrade1, upgrade2);
					}
				} else if (UpgradesHelper.IsPurchased(upgrade1)) {
					return -1;
				} else if (UpgradesHelper.IsPurchased(upgrade2)) {
					return 1;
				} else {
					return ModelUtils.CompareUpgradesByLevel(upgrade1, upgrade2);
				}
			}
		});

		// Rows are reused by index and a clone is made only when the pool is too short; with 3
		// pooled rows and 5 upgrades, two clones are added.
		for (int i = 0; i < upgrades.Count; i++) {
			if (i >= _upgradeItems.Count) {
				_upgradeItems.Add(Instantiate(_upgradeItemSample, itemSampleTransform));
			}
			_upgradeItems[i].GetComponent<UpgradeInventoryItem>().Upgrade = upgrades[i];
			_upgradeItems[i].SetActive(true);
		}
	}

	private void UpdateCreateHintItems() {
		Transform itemSampleTransform = _hintItemSample.GetComponent<RectTransform>().parent;
		var hints = HintContainer.GetHints();
		for (int i = 0; i < hints.Count; i++) {
			if (i >= _hintItems.Count) {
				_hintItems.Add(Instantiate(_hintItemSample, itemSampleTransform));
			}
			_hintItems[i].GetComponent<HintInventoryItem>().Hint = hints[i];
			_hintItems[i].SetActive(true);
		}
	}


	public void UpdateBonusesInfo() {
		// format and keys grow in step, so placeholder {n} in format matches keys[n]; index 0 is
		// always the header key.
		StringBuilder format = new StringBuilder();
		int formatIndex = 0;

		List<string> keys = new List<string>() { "DialogInventory_active_effects" };
		format.Append("{" + formatIndex + "}\n");
		formatIndex ++;

		// set
		UpgradeSet upgradeSet = InventoryHelper.GetActiveUpgradeSet();
		if (upgradeSet != null) {
			_txtSetName.SetText(upgradeSet.TitleKey);
			keys.Add(upgradeSet.DescriptionKey);
			// Only the set description gets the yellow colour tag.
			format.Append("<color=#FFD900FF>{" + formatIndex + "}</color>\n");
			formatIndex ++;
		} else {
			_txtSetName.SetText(string.Empty);
		}

		// other upgrades
		List<Upgrade> upgrades = InventoryHelper.GetActiveUpgrades();
		// Slot upgrades are removed from the active list so the loop below lists only the
		// remaining active upgrades without repeating them.
		if (_slot1.Upgrade != null) {
			upgrades.Remove(_slot1.Upgrade);
			keys.Add(_slot1.Upgrade.DescriptionKey);
			format.Append("{" + formatIndex + "}\n");
			formatIndex ++;
		}
		if (_slot2.Upgrade != null) {
			upgrades.Remove(_slot2.Upgrade);
			keys.Add(_slot2.Upgrade.DescriptionKey);
			format.Append("{" + formatIndex + "}\n");
			formatIndex ++;
		}
		if (_lensInventorySlot.Upgrade != null) {
			upgrades.Remove(_lensInventorySlot.Upgrade);
			keys.Add(_lensInventorySlot.Upgrade.DescriptionKey);
			format.Append("{" + formatIndex + "}\n");
			formatIndex ++;
		}
		foreach (Upgrade upgrade in upgrades) {
			keys.Add(upgrade.DescriptionKey);
			format.Append("{" + formatIndex + "}\n");
			formatIndex ++;
		}
		// keys holds more than the header only when an effect was added; a set plus one slot
		// upgrade gives the format {0}, a coloured {1} and {2}, each on its own line.
		if (keys.Count > 1) {
			_txtUpgradesDescription.SetFormattedMultiText(format.ToString(), keys.ToArray());
		} else {
			_txtUpgradesDescription.SetText("DialogInventory_no_active_effects");
		}
	}

	public void OnUpgradeItemClicked(GameObject gameObject) {
		// Checks run in the order unlocked, purchased, not already active; the first failure shows
		// its toast and nothing moves.
		Upgrade upgrade = gameObject.GetComponent<UpgradeInventoryItem>().Upgrade;
		if (!UpgradesHelper.IsUnlocked(upgrade)) {
			GetComponentInParent<CommonScene>().ShowToast("Toast_inventory_locked");
		} else if (!UpgradesHelper.IsPurchased(upgrade)) {
			GetComponentInParent<CommonScene>().ShowToast("Toast_inventory_need_to_buy");
		} else if (InventoryHelper.GetActiveUpgrades().Contains(upgrade)) {
			GetComponentInParent<CommonScene>().ShowToast(UpgradesHelper.IsTattoo(upgrade) ? "Toast_inventory_already_tattoed" : "Toast_inventory_already_in_use");
		} else {
			// The upgrade is stored only when the flight animation completes, inside the delegate.
			if (upgrade.SlotType == UpgradeSlotType.LensSlot) {
				MoveObject(
					"ui/upgrades/" + upgrade.SpriteName, 
					gameObject.GetComponent<UpgradeInventoryItem>().UpgradeImagePosition, 
					_lensInventorySlot.LensImagePosition,
					delegate() {
						ApplyLensSlotUpgrade(upgrade);
					});
			} else if (upgrade.SlotType == UpgradeSlotType.CommonSlot) {
				// The target slot is remembered before the animation so the next pick can
				// alternate.
				var slot = GetActiveCommonSlot(upgrade);
				_lastAppliedCommonSlot = slot;
				MoveObject(
					"ui/upgrades/" + upgrade.SpriteName, 
					gameObject.GetComponent<UpgradeInventoryItem>().UpgradeImagePosition, 
					slot.ImagePosition, 
					delegate() {
						ApplyCommonSlotUpgrade(upgrade, slot);
					});
			} else {
				// Special upgrades have no slot widget, so the sprite flies to the fixed point (0,
				// 2.5).
				MoveObject(
					"ui/upgrades/" + upgrade.SpriteName, 
					gameObject.GetComponent<UpgradeInventoryItem>().UpgradeImagePosition, 
					new Vector3(0.0f, 2.5f), 
					delegate() {
						ApplySpecialSlotUpgrade(upgrade);
					});
			}
		}
	}

	private void ApplyCommonSlotUpgrade(Upgrade upgrade, CommonInventorySlot slot) {
		// Purchase and slot type are checked again because this runs later, from the animation
		// callback.
		if (UpgradesHelper.IsPurchased(upgrade) && upgrade.SlotType == UpgradeSlotType.CommonSlot) {
			SoundPlayer.Instance.PlaySound("sound_take", 0.1f);
			// A displaced upgrade flies back toward the item list.
			if (slot.Upgrade != null) {
				MoveRemovedUpgrade(slot.Upgrade, slot.ImagePosition);
			}
			InventoryHelper.SetActiveUpgrade(slot.InventorySlotType, upgrade);
			slot.Upgrade = upgrade;
			// Keeps the two common slots free of a conflicting pair: the slot just filled wins and
			// the other one is emptied in storage and on screen.
			if (InventoryHelper.IsConflicting(_slot1.Upgrade, _slot2.Upgrade)) {
				if (slot == _slot1) {
					InventoryHelper.SetActiveUpgrade(_slot2.InventorySlotType, null);
					_slot2.Upgrade = null;
				} else {
					InventoryHelper.SetActiveUpgrade(_slot1.InventorySlotType, null);
					_slot1.Upgrade = null;
				}
			}
			OnSlotChanged();
		} else {
			Debug.LogError("Can't apply lens upgrade: " + upgrade + ".");
		}
	}

	private void ApplyLensSlotUpgrade(Upgrade upgrade) {
		if (UpgradesHelper.IsPurchased(upgrade) && upgrade.SlotType == UpgradeSlotType.LensSlot) {
			SoundPlayer.Instance.PlaySound("sound_take", 0.1f);
			if (_lensInventorySlot.Upgrade != null) {
				MoveRemovedUpgrade(_lensInventorySlot.Upgrade, _lensInventorySlot.LensImagePosition);
			}
			// The stored slot comes from InventoryHelper.GetUncommonInventorySlot rather than a
			// fixed slot type.
			InventoryHelper.SetActiveUpgrade(InventoryHelper.GetUncommonInventorySlot(upgrade), upgrade);
			_lensInventorySlot.Upgrade = upgrade;
			OnSlotChanged();
		} else {
			Debug.LogError("Can't apply lens upgrade: " + upgrade + ".");
		}
	}

	private void ApplySpecialSlotUpgrade(Upgrade upgrade) {
		if (UpgradesHelper.IsPurchased(upgrade) && 
			upgrade.SlotType != UpgradeSlotType.CommonSlot && 
			upgrade.SlotType != UpgradeSlotType.LensSlot) {
			
			SoundPlayer.Instance.PlaySound("sound_take", 0.1f);
			InventoryHelper.SetActiveUpgrade(InventoryHelper.GetUncommonInventorySlot(upgrade), upgrade);
			OnSlotChanged();
		} else {
			Debug.LogError("Can't apply lens upgrade: " + upgrade + ".");
		}
	}

	/// <summary>
	/// Choice order: a slot whose upgrade conflicts with the new one, then an empty slot (slot 1
	/// first), then alternation. With both full and no conflict, slot 1 is chosen unless it was the
	/// last applied slot, so repeated picks go 1, 2, 1.
	/// </summary>
	private CommonInventorySlot GetActiveCommonSlot(Upgrade upgrade) {
		if (_slot1.Upgrade != null && InventoryHelper.IsConflicting(_slot1.Upgrade, upgrade)) {
			return _slot1;
		} else if (_slot2.Upgrade != null && InventoryHelper.IsConflicting(_slot2.Upgrade, upgrade)) {
			return _slot2;
		} else {
			if (_slot1.Upgrade == null) {
				return _slot1;
			} else if (_slot2.Upgrade == null) {
				return _slot2;
			} else {
				if (_lastAppliedCommonSlot == null || _lastAppliedCommonSlot != _slot1) {
					return _slot1;
				} else {
					return _slot2;
				}
			}
		}
	}

	/// <summary>
	/// The old upgrade is handed to MoveRemovedUpgrade before the widget is cleared; after clearing
	/// it would be null.
	/// </summary>
	public void OnUpgradeSlotClicked(CommonInventorySlot commonSlot) {
		if (commonSlot.Upgrade != null) {
			SoundPlayer.Instance.PlaySound("sound_click", 0.1f);
			SoundPlayer.Instance.PlaySound("sound_take", 0.1f);
			InventoryHelper.SetActiveUpgrade(commonSlot.InventorySlotType, null);
			MoveRemovedUpgrade(commonSlot.Upgrade, commonSlot.ImagePosition);
			commonSlot.Upgrade = null;
			OnSlotChanged();
		}
	}

	public void OnLensSlotClicked() {
		if (_lensInventorySlot.Upgrade != null) {
			SoundPlayer.Instance.PlaySound("sound_click", 0.1f);
			SoundPlayer.Instance.PlaySound("sound_take", 0.1f);
			InventoryHelper.SetActiveUpgrade(InventorySlotType.LensSlot, null);
			MoveRemovedUpgrade(_lensInventorySlot.Upgrade, _lensInventorySlot.LensImagePosition);
			_lensInventorySlot.Upgrade = null;
			OnSlotChanged();
		}
	}

	/// <summary>
	/// Hints are clamped first, so the lens slot, bonus text and both item lists redraw from counts
	/// already within the owned and maximum limits.
	/// </summary>
	private void OnSlotChanged() {
		ClampActiveHints();
		_lensInventorySlot.UpdateData();
		UpdateBonusesInfo();
		UpdateCreateUpgradeItems();
		UpdateCreateHintItems();
		GetComponentInChildren<MindAnimContainer>().UpdateUpgradeVisibility();
		_inventoryChanged = true;
	}



//////////////////////////////////
//        Hint Items Panel      //
//////////////////////////////////

	public void OnHintItemClicked(GameObject gameObject) {
		HintInventoryItem hintInventoryItem = gameObject.GetComponent<HintInventoryItem>();
		Hint hint = hintInventoryItem.Hint;

		// Same priority order as the button states in HintInventoryItem.UpdateData: no lens
		// capacity, capacity full, no spare hints.
		if (InventoryHelper.GetMaxActiveHintsCount(hint.Type) == 0) {
			GetComponentInParent<CommonScene>().ShowToast("Toast_inventory_lens_reqired");
		} else if (InventoryHelper.GetMaxActiveHintsCount(hint.Type) == InventoryHelper.GetActiveHintCount(hint.Type)) {
			GetComponentInParent<CommonScene>().ShowToast("Toast_inventory_hint_limit");
		} else if (HintHelper.GetHintsCount(hint.Type) <= InventoryHelper.GetActiveHintCount(hint.Type)) {
			GetComponentInParent<CommonScene>().ShowToast("Toast_inventory_no_hints");
		} else {
			// Unlike upgrades, the count is stored before the animation, and the row redraws now
			// and again when the flight ends.
			InventoryHelper.AddActiveHintCount(hint.Type, 1);
			hintInventoryItem.UpdateData();
			MoveObject("ui/hints/" + hint.SpriteName, hintInventoryItem.ImagePosition, _lensInventorySlot.GetHintImagePosition(hint), delegate() {
				SoundPlayer.Instance.PlaySound("sound_take", 0.1f);
				_lensInventorySlot.UpdateData();
				gameObject.GetComponent<HintInventoryItem>().UpdateData();
			});
		}
	}

	public void ClampActiveHints() {
		// Lowers an active count above the owned count or the maximum to the smaller of the two;
		// with 3 owned, maximum 2 and 4 active, it becomes 2. Counts within both limits are left
		// alone.
		foreach (HintType hintType in HintType.GetValues(typeof(HintType))) {
			if ((HintHelper.GetHintsCount(hintType) < InventoryHelper.GetActiveHintCount(hintType)) ||
				(InventoryHelper.GetMaxActiveHintsCount(hintType) < InventoryHelper.GetActiveHintCount(hintType))) {
				
				InventoryHelper.SetActiveHintCount(hintType, Math.Min(HintHelper.GetHintsCount(hintType), InventoryHelper.GetMaxActiveHintsCount(hintType)));
			}
		}
	}

	public void OnHintSlotClicked(GameObject gameObject) {
		HintLensInventorySlot hintSlot = gameObject.GetComponent<HintLensInventorySlot>();
		int activeHintCount = InventoryHelper.GetActiveHintCount(hintSlot.HintType);
		if (activeHintCount > 0) {
			SoundPlayer.Instance.PlaySound("sound_click", 0.1f);
			SoundPlayer.Instance.PlaySound("sound_take", 0.1f);
			// One hint is released at once; the sprite flies to a point 2.25 units left of the
			// upgrade panel, and the hint rows redraw only when it lands.
			InventoryHelper.AddActiveHintCount(hintSlot.HintType, -1);
			var itemsPanel = _upgradeItemsPanel.GetComponent<RectTransform>().position;
			MoveObject(
				"ui/hints/" + HintContainer.GetHint(hintSlot.HintType).SpriteName,
				gameObject.GetComponent<RectTransform>().position,
				new Vector3(itemsPanel.x - 2.25f, itemsPanel.y, 0.0f),
				delegate() {
					UpdateCreateHintItems();
				});
			_lensInventorySlot.UpdateData();
		} else {
			GetComponentInParent<CommonScene>().ShowToast("Toast_hint_in_panel");
		}
	}

	public void SwitchVisiblePannel() {
		// SetAsLastSibling draws the chosen panel after its siblings, so it covers the other.
		if (_visibleItemsPanel == _upgradeItemsPanel) {
			_hintItemsPanel.GetComponent<RectTransform>().SetAsLastSibling();
			_visibleItemsPanel = _hintItemsPanel;
		} else {
			_upgradeItemsPanel.GetComponent<RectTransform>().SetAsLastSibling();
			_visibleItemsPanel = _upgradeItemsPanel;
		}
	}


//////////////////////////////////

	public void OpenPremShop() {
		GetComponentInParent<CommonScene>().OpenPremShop();
		Hide();
	}

	public void OpenGameShop() {
		GetComponentInParent<CommonScene>().OpenGameShop();
		Hide();
	}

	/// <summary>
	/// Passes no completion handler; MoveObject still adds its own cleanup.
	/// </summary>
	private void MoveRemovedUpgrade(Upgrade upgrade, Vector3 initPosition) {	
		var itemsPanel = _upgradeItemsPanel.GetComponent<RectTransform>().position;
		MoveObject(
			"ui/upgrades/" + upgrade.SpriteName,
			initPosition,
			new Vector3(itemsPanel.x - 2.25f, itemsPanel.y, 0.0f),
			null);
	}

	private void MoveObject(string spriteName, Vector3 initPosition, Vector3 destPosition, Moving.CompleteHandler completeHandler) {
		// Each flight uses a fresh clone of the hidden template under the same parent, so flights
		// can overlap.
		var moveableObject = Instantiate(_moveableObject, _moveableObject.GetComponent<RectTransform>().transform.parent);
		// The cleanup is appended after the caller's handler, so invoking completeHandler runs the
		// caller's code before destroying the clone; with a null handler, += leaves just the
		// cleanup.
		completeHandler += delegate() {
			moveableObject.SetActive(false);
			Destroy(moveableObject);
		};
		moveableObject.GetComponent<MoveableObject>().SetSprite(Resources.Load<Sprite>(spriteName)).Move(initPosition, destPosition, 0.2f, completeHandler);
		moveableObject.SetActive(true);
	}

}
