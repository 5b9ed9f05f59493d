using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ScriptComponent for the dialog shown when a new mind level is reached
/// </summary>
public class NewLevelDialogController : DialogController
{
    /// <summary>
    /// Y-offset for button according to 2-row format
    /// </summary>
    private const float ButtonOffset = -0.795f;

    /// <summary>
    /// ScriptComponent for peviously unlocked level
    /// </summary>
    [SerializeField]
    private StaticAnimContainer _prevLevelContainer;
    
    /// <summary>
    /// ScriptComponent for currently unlocked level
    /// </summary>
    [SerializeField]
    private StaticAnimContainer _currentAnimContainer;
    
    /// <summary>
    /// Product item prefab
    /// </summary>
    [SerializeField]
    private GameObject _unlockedProductItem;

    /// <summary>
    /// Upper container
    /// </summary>
    [SerializeField]
    private RectTransform _row1;
    
    /// <summary>
    /// Bottom container
    /// </summary>
    [SerializeField]
    private RectTransform _row2;
    
    /// <summary>
    /// ScriptComponent for message text
    /// </summary>
    [SerializeField]
    private LocalizedText _messageText;

    /// <summary>
    /// Button
    /// </summary>
    [SerializeField]
    private RectTransform _button;

    /// <summary>
    /// List of product prefabs
    /// </summary>
    private List<GameObject> _unlockedGameProductItems;
    
    /// <summary>
    /// Stored position of button
    /// </summary>
    private Vector2 _initButtonPosition;

    /// <summary>
    /// The prefab sample is hidden so that only the clones made in SetMindLevels appear.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        
        _unlockedProductItem.SetActive(false);
    }

    /// <summary>
    /// Fills UI with given data
    /// </summary>
    /// <param name="prevLevel">previous mind level</param>
    /// <param name="newLevel">new mind level</param>
    public void SetMindLevels(MindLevel prevLevel, MindLevel newLevel)
    {
        _prevLevelContainer.SetCurrentAnimLevel(prevLevel);
        _currentAnimContainer.SetCurrentAnimLevel(newLevel);
        _messageText.SetText("DialogNewLevel_reached_level", newLevel.Number);

        int itemCount = 0;
        foreach (UpgradeType upgradeType in newLevel.UpgradeTypes)
        {
            // The first four items go into the upper row and the rest into the bottom row; for
            // example six items give four above and two below.
            GameObject newGameProductItem = Instantiate(_unlockedProductItem, itemCount < 4 ? _row1 : _row2);
            newGameProductItem.GetComponent<UnlockedProductItem>().SetUpgrade(UpgradesContainer.GetUpgrade(upgradeType));
            newGameProductItem.SetActive(true);
            itemCount++;
        }
            
        // Hints are added after the upgrades, so they always fill the later positions, in HintType
        // order from the sorted dictionary.
        SortedDictionary<HintType, int> hintsDictionary = AddHints(newLevel);
        foreach (var hint in hintsDictionary)
        {
            GameObject newGameProductItem = Instantiate(_unlockedProductItem, itemCount < 4 ? _row1 : _row2);
            newGameProductItem.GetComponent<UnlockedProductItem>().SetHint(hint.Key, hint.Value);
            newGameProductItem.SetActive(true);
            itemCount++;
        }

        // The button position is read again on every call, so a second call in the two-row case
        // would move the button down twice.
        _initButtonPosition = _button.position;
        // With four items or fewer the bottom row is hidden and the button stays where it is.
        if (itemCount <= 4)
        {
            _button.position = _initButtonPosition;
            _row2.gameObject.SetActive(false);
        }
        else
        {
            // In the two-row case the button moves down by ButtonOffset and both rows shrink to 90
            // percent so they fit.
            _button.position = new Vector2(_initButtonPosition.x, _initButtonPosition.y + ButtonOffset);
            
            _row1.localScale = new Vector3(_row1.localScale.x * 0.9f, _row1.localScale.y * 0.9f, _row1.localScale.z);
            _row2.localScale = new Vector3(_row2.localScale.x * 0.9f, _row2.localScale.y * 0.9f, _row2.localScale.z);
        }

    }

    /// <summary>
    /// Add hints to game
    /// </summary>
    /// <param name="mindLevel">current level</param>
    /// <returns>sorted dictionary</returns>
    private SortedDictionary<HintType, int> AddHints(MindLevel mindLevel)
    {
        SortedDictionary<HintType, int> hintsDictionary = new SortedDictionary<HintType, int>();
        int hintsCountToAdd = 0;
        // Levels 2, 4 and 7 grant 10 hints, the other listed levels grant as many as their number,
        // and any other level grants 0, which is still recorded and shown.
        switch (mindLevel.Number)
        {
            case 0:
            case 1:
            case 3:
            case 5:
            case 6:
            case 8:
            case 9:
            case 10:
                hintsCountToAdd = mindLevel.Number;
                break;
            case 2:                    
            case 4:
            case 7:
                hintsCountToAdd = 10;
                break;
        }

        HintHelper.AddHintsCount(HintType.RandomLetter, hintsCountToAdd);
        hintsDictionary[HintType.RandomLetter]  = hintsCountToAdd;

        // First-and-last hints are granted once tier 2 or tier 3 is unlocked, and remove-redundant
        // hints only with tier 3.
        if (UpgradesHelper.IsUnlocked(UpgradesContainer.GetUpgrade(UpgradeType.LensTier2)) ||
            UpgradesHelper.IsUnlocked(UpgradesContainer.GetUpgrade(UpgradeType.LensTier3)))
        {
            HintHelper.AddHintsCount(HintType.FirstAndLast, hintsCountToAdd);
            hintsDictionary[HintType.FirstAndLast]  = hintsCountToAdd;
        }
        
        if (UpgradesHelper.IsUnlocked(UpgradesContainer.GetUpgrade(UpgradeType.LensTier3)))
        {
            HintHelper.AddHintsCount(HintType.RemoveRedundant, hintsCountToAdd);
            hintsDictionary[HintType.RemoveRedundant]  = hintsCountToAdd;
        }

        return hintsDictionary;
    }
}
