using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ScriptComponent for lens slot in inventory
/// </summary>
public class LensInventorySlot : MonoBehaviour
{
    /// <summary>
    /// Image for lens
    /// </summary> 
    [SerializeField]
    private Image _lensImage;
    
    /// <summary>
    /// ScriptComponent for random letter hint
    /// </summary>
    [SerializeField]
    private HintLensInventorySlot _randomLetterHintLensInventorySlot;
    
    /// <summary>
    /// ScriptComponent for first and last letter hint
    /// </summary>
    [SerializeField]
    private HintLensInventorySlot _firstAndLastHintLensInventorySlot;
    
    /// <summary>
    /// ScriptComponent for Remove redundant hint
    /// </summary>
    [SerializeField]
    private HintLensInventorySlot _removeRedundantHintLensInventorySlot;
    
    /// <summary>
    /// Sprite to be used when no lens is worn
    /// </summary>
    [SerializeField]
    private Sprite _disabledSprite;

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
            // Setting the upgrade refreshes the UI immediately, so assigning null switches the
            // slot to the disabled look.
            return _upgrade;
        }
        set
        {
            _upgrade = value;
            UpdateData();
        }
    }

    /// <summary>
    /// Returns position of lens image
    /// </summary>
    public Vector3 LensImagePosition
    {
        get
        {
            return _lensImage.GetComponent<RectTransform>().position;
        }
    }

    /// <summary>
    /// Updates UI with given data
    /// </summary>
    public void UpdateData()
    {
        if (_upgrade != null)
        {
            // The sprite is looked up by name under Resources/ui/upgrades; a missing asset leaves
            // the image with a null sprite rather than throwing.
            _lensImage.sprite = Resources.Load<Sprite>("ui/upgrades/" + _upgrade.SpriteName);
            _lensImage.gameObject.SetActive(true);

            // Each lens tier shows one more hint slot: tier 1 shows random letter, tier 2 adds
            // first and last, tier 3 adds remove redundant.
            switch (_upgrade.Type)
            {
                case UpgradeType.LensTier1:                    
                    _randomLetterHintLensInventorySlot.Active = true;
                    _randomLetterHintLensInventorySlot.Count = InventoryHelper.GetActiveHintCount(HintType.RandomLetter);
                    _firstAndLastHintLensInventorySlot.Active = false;
                    _removeRedundantHintLensInventorySlot.Active = false;
                    break;
                case UpgradeType.LensTier2:
                    
                    _randomLetterHintLensInventorySlot.Active = true;
                    _randomLetterHintLensInventorySlot.Count = InventoryHelper.GetActiveHintCount(HintType.RandomLetter);
                    _firstAndLastHintLensInventorySlot.Active = true;
                    _firstAndLastHintLensInventorySlot.Count = InventoryHelper.GetActiveHintCount(HintType.FirstAndLast);
                    _removeRedundantHintLensInventorySlot.Active = false;
                    break;
                case UpgradeType.LensTier3:

                    // Tier 3 activates all three slots and refreshes all three counts; the order
                    // of these assignments does not matter.
                    _removeRedundantHintLensInventorySlot.Active = true;
                    _randomLetterHintLensInventorySlot.Count = InventoryHelper.GetActiveHintCount(HintType.RandomLetter);
                    _firstAndLastHintLensInventorySlot.Active = true;
                    _firstAndLastHintLensInventorySlot.Count = InventoryHelper.GetActiveHintCount(HintType.FirstAndLast);
                    
                    _randomLetterHintLensInventorySlot.Active = true;
                    _removeRedundantHintLensInventorySlot.Count = InventoryHelper.GetActiveHintCount(HintType.RemoveRedundant);
                    break;
                default:
                    // Any upgrade type other than the three lens tiers is rejected, so only lens
                    // upgrades may be assigned here.
                    throw new System.ArgumentOutOfRangeException();
            }
        }
        else
        {
            // With no upgrade the lens image keeps its active state from before and only swaps to
            // the disabled sprite.
            _lensImage.sprite = _disabledSprite;
            
            _firstAndLastHintLensInventorySlot.Active = false;
            _randomLetterHintLensInventorySlot.Active = false;
            _removeRedundantHintLensInventorySlot.Active = false;
        }
    }

    /// <summary>
    /// Returns position of image for given hint in lens image
    /// </summary>
    /// <param name="hint">Hint</param>
    public Vector3 GetHintImagePosition(Hint hint)
    {
        // Used to find where a hint icon sits on screen; an unknown hint type throws instead of
        // returning a default position.
        switch (hint.Type)
        {
            case HintType.RandomLetter:
                return _randomLetterHintLensInventorySlot.GetComponent<RectTransform>().position;
            case HintType.FirstAndLast:
                return _firstAndLastHintLensInventorySlot.GetComponent<RectTransform>().position;
            case HintType.RemoveRedundant:
                return _removeRedundantHintLensInventorySlot.GetComponent<RectTransform>().position;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
}
