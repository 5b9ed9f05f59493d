using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// ScriptComponent for item in product set (upgrade or hint(s))
/// </summary>
public class UnlockedProductItem : MonoBehaviour
{
    /// <summary>
    /// Product image
    /// </summary>
    [SerializeField]
    private Image _imgProduct;

    /// <summary>
    /// Text widget
    /// </summary>
    [SerializeField]
    private Text _txt;

    /// <summary>
    /// Upgrade for this item
    /// </summary>
    private Upgrade _upgrade;

    /// <summary>
    /// All hints added
    /// </summary>
    public Dictionary<Hint, int> _addedHints;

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
            SetUpgrade(value);
        }
    }

    /// <summary>
    /// Updates UI with given data for upgrade
    /// </summary>
    /// <param name="upgrade">upgrade</param>
    public void SetUpgrade(Upgrade upgrade)
    {
        _upgrade = upgrade;
        _imgProduct.sprite = Resources.Load<Sprite>("ui/upgrades/" + _upgrade.SpriteName);
        // Upgrades show no count label.
        _txt.gameObject.SetActive(false);
    }

    /// <summary>
    /// Updates UI with given data for hint
    /// </summary>
    /// <param name="hintType">Hint type</param>
    /// <param name="count">Hint count</param>
    public void SetHint(HintType hintType, int count)
    {
        string path;
        switch (hintType)
        {
            case HintType.RandomLetter:
                // Counts above 10 get the bigger pack image; for example 10 uses the small image
                // and 12 the large one.
                path = "ui/purchases/" + (count > 10 ? "product_name_12" : "product_name_09");
                break;
            case HintType.FirstAndLast:
                path = "ui/purchases/" + (count > 10 ? "product_name_11" : "product_name_08");
                break;
            case HintType.RemoveRedundant:
                path = "ui/purchases/" + (count > 10 ? "product_name_10" : "product_name_07");
                break;
            default:
                throw new ArgumentOutOfRangeException("hintType", hintType, null);
        }
        
        _imgProduct.sprite = Resources.Load<Sprite>(path);
        // The count label is not reactivated here, so it stays hidden if the item was set up as an
        // upgrade before.
        _txt.text = "x" + count;
    }
}
