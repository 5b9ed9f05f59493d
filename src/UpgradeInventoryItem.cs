using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ScriptComponent for upgrade item in the list for inventory
/// </summary>
public class UpgradeInventoryItem : MonoBehaviour
{
    /// <summary>
    /// Upgrade image
    /// </summary>
    [SerializeField]
    private Image _img;

    /// <summary>
    /// Upgrade title
    /// </summary>    
    [SerializeField]
    private LocalizedText _txtTitle;
    
    /// <summary>
    /// Upgrade desctiption text
    /// </summary>    
    [SerializeField]
    private LocalizedText _txtDescription;

    /// <summary>
    /// Action button
    /// </summary>    
    [SerializeField]
    private Button _btn;

    /// <summary>
    /// Sprite for locked button
    /// </summary>
    [SerializeField]
    private Sprite _lockedButtonSprite;
    
    /// <summary>
    /// Sprite for unlocked but not purchased button
    /// </summary>
    [SerializeField]
    private Sprite _unlockedNotPurchasedButtonSprite;
    
    /// <summary>
    /// Sprite for unlocked but not weared button
    /// </summary>
    [SerializeField]
    private Sprite _unlockedActiveButtonSprite;

    /// <summary>
    /// Sprite for unlocked and weared button
    /// </summary>
    [SerializeField]
    private Sprite _unlockedWearedButtonSprite;

    /// <summary>
    /// Upgrade for this item
    /// </summary>
    private Upgrade _upgrade;

    /// <summary>
    /// Upgrade for this item
    /// </summary>
    public Upgrade Upgrade
    {
        get
        {
            return _upgrade;
        }
        set
        {
            _upgrade = value;
            UpdateData();
        }
    }

    /// <summary>
    /// Returns position of upgrade image
    /// </summary>
    public Vector3 UpgradeImagePosition
    {
        get
        {
            return _img.GetComponent<RectTransform>().position;
        }
    }

    /// <summary>
    /// Updates UI with given data
    /// </summary>
    public void UpdateData()
    {
        // A null upgrade leaves the previous image, texts and button state untouched.
        if (_upgrade != null)
        {
            _img.sprite = Resources.Load<Sprite>("ui/upgrades/" + _upgrade.SpriteName);
            _txtTitle.SetText(_upgrade.TitleKey);
            _txtDescription.SetText(_upgrade.DescriptionKey);
            
            // The checks run in order locked, then not purchased, then worn, so an upgrade that is
            // locked always shows the locked button, whatever its purchase state.
            if (!UpgradesHelper.IsUnlocked(_upgrade))
            {
                _btn.GetComponentInChildren<LocalizedText>().SetText("DialogInventory_locked");
                _btn.image.overrideSprite = _lockedButtonSprite;
            }
            else if (!UpgradesHelper.IsPurchased(_upgrade))
            {
                _btn.GetComponentInChildren<LocalizedText>().SetText("DialogInventory_shop");
                _btn.image.overrideSprite = _unlockedNotPurchasedButtonSprite;    
            }
            else if (InventoryHelper.GetActiveUpgrades().Contains(_upgrade))
            {
                // Tattoo upgrades use their own wording for both the worn state and the take
                // action.
                _btn.GetComponentInChildren<LocalizedText>().SetText(
                    UpgradesHelper.IsTattoo(_upgrade) ? "DialogInventory_tattoed" : "DialogInventory_weared");
                _btn.image.overrideSprite = _unlockedWearedButtonSprite;
            }
            else
            {
                _btn.GetComponentInChildren<LocalizedText>().SetText(
                    UpgradesHelper.IsTattoo(_upgrade) ? "DialogInventory_make_tattoo" : "DialogInventory_take");
                _btn.image.overrideSprite = _unlockedActiveButtonSprite;
            }
        }
    }
}
