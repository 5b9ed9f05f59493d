/*
 * One row of the upgrades shop, showing either an upgrade or a hint that can be earned by watching
 * a video. Assigning DataObject redraws the row through UpdateData, which does nothing until Start
 * has recorded the button text's base scale, so data set earlier is drawn at Start. For hints the
 * row reads the remaining block time from its ITimerContainer, which must be set before
 * DataObject. While the row is blocked, Update rewrites the button text as a minutes:seconds
 * countdown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeShopItem : MonoBehaviour
{
    [SerializeField] private Image _imgUpgrade;
    [SerializeField] private LocalizedText _txtTitle;
    [SerializeField] private LocalizedText _txtDescription;
    [SerializeField] private Button _btn;
    [SerializeField] private LocalizedText _txtButton;
    /// <summary>
    /// Sprite and text colour pairs for the locked, buyable, bought and watch-video button states.
    /// </summary>
    [SerializeField] private Color _lockedButtoTextColor;
    [SerializeField] private Sprite _lockedButtonSprite;
    [SerializeField] private Color _unlockedButtonTextColor;
    [SerializeField] private Sprite _unlockedButtonSprite;
    [SerializeField] private Color _purchasedButtonTextColor;
    [SerializeField] private Sprite _purchasedButtonSprite;
    [SerializeField] private Color _watchButtonTextColor;
    [SerializeField] private Sprite _watchButtonSprite;

    /// <summary>
    /// Expected to be an Upgrade or a Hint; any other object leaves the row as it was.
    /// </summary>
    private object _dataObject;
    private ITimerContainer _timerContainer;

    /// <summary>
    /// Base text scale captured once in Start. The buy and watch states scale from it, so repeated
    /// redraws don't compound the scaling.
    /// </summary>
    private Vector3 _initialButtonTextScale;
    private bool _started;

    public interface ITimerContainer
    {
        long GetCountdownTicks();
    }

    public object DataObject
    {
        get { return _dataObject; }
        set
        {
            _dataObject = value;
            UpdateData();
        }
    }

    public ITimerContainer TimerContainer
    {
        get { return _timerContainer; }
        set { _timerContainer = value; }
    }

    /// <summary>
    /// Two-digit minutes and seconds, for example "07:05".
    /// </summary>
    private const string TimeFormat = "{0:00}:{1:00}";

    void Start()
    {
        _started = true;

        _initialButtonTextScale = _txtButton.GetComponent<RectTransform>().localScale;
        UpdateData();
    }

    /// <summary>
    /// Rows are reused for different data, so each branch resets the sprite, interactivity, text
    /// mode, colour and scale it relies on.
    /// </summary>
    public void UpdateData()
    {
        if (!_started || _dataObject == null)
            return;

        if (_dataObject is Upgrade)
        {
            var upgrade = (Upgrade) _dataObject;
            _btn.interactable = true;
            _imgUpgrade.sprite = Resources.Load<Sprite>("ui/upgrades/" + upgrade.SpriteName);
            _txtTitle.SetText(upgrade.TitleKey);
            _txtDescription.SetText(upgrade.DescriptionKey);
            if (!UpgradesHelper.IsUnlocked(upgrade))
            {
                _btn.image.overrideSprite = _lockedButtonSprite;
                _txtButton.SetEnabled(true);
                _txtButton.GetComponent<Text>().color = _lockedButtoTextColor;
                _txtButton.GetComponent<RectTransform>().localScale = _initialButtonTextScale;
                _txtButton.SetText("DialogGameShop_locked");
            }
            else if (!UpgradesHelper.IsPurchased(upgrade))
            {
                _btn.image.overrideSprite = _unlockedButtonSprite;
                // Localization is switched off so the raw price can be written straight into the
                // Text. While VipPremHelper reports free upgrades, 0 is shown instead of the
                // price.
                _txtButton.SetEnabled(false);
                _txtButton.GetComponent<Text>().color = _unlockedButtonTextColor;
                _txtButton.GetComponent<RectTransform>().localScale = _initialButtonTextScale*1.5f;
                _txtButton.GetComponent<Text>().text = VipPremHelper.IsFreeUpgradesActive()
                    ? 0.ToString()
                    : upgrade.Price.ToString();
            }
            else
            {
                _btn.image.overrideSprite = _purchasedButtonSprite;
                _txtButton.SetEnabled(true);
                _txtButton.GetComponent<Text>().color = _purchasedButtonTextColor;
                _txtButton.GetComponent<RectTransform>().localScale = _initialButtonTextScale;
                _txtButton.SetText("DialogGameShop_bought");
            }
        }
        else if (_dataObject is Hint)
        {
            var hint = (Hint) _dataObject;
            _imgUpgrade.sprite = Resources.Load<Sprite>("ui/hints/" + hint.SpriteName);
            _txtTitle.SetText(hint.TitleKey);
            _txtDescription.SetText(hint.WatchDescriptionKey);

            // A positive countdown means the video block is still running. The button is disabled
            // and shows 60:00 until Update writes the real remaining time.
            if (_timerContainer.GetCountdownTicks() > 0)
            {
                _btn.image.overrideSprite = _lockedButtonSprite;
                _btn.interactable = false;
                _txtButton.SetEnabled(false);
                _txtButton.GetComponent<Text>().color = _lockedButtoTextColor;
                _txtButton.GetComponent<RectTransform>().localScale = _initialButtonTextScale;
                _txtButton.GetComponent<Text>().text = string.Format(TimeFormat, 60, 0);
            }
            else
            {
                _btn.image.overrideSprite = _watchButtonSprite;
                _btn.interactable = true;
                _txtButton.SetEnabled(true);
                _txtButton.GetComponent<Text>().color = _watchButtonTextColor;
                _txtButton.GetComponent<RectTransform>().localScale = _initialButtonTextScale*0.9f;
                _txtButton.SetText("DialogGameShop_watch");
            }
        }
    }

    /// <summary>
    /// Countdown value last written to the button text; Update rewrites the text only when the
    /// countdown has moved more than a second away from it.
    /// </summary>
    private long _prevWatchVideoTimeTicksUpdate = long.MinValue;

    void Update()
    {
        if (_dataObject is Hint && !_btn.interactable)
        {
            long timerDeltaTicks = _timerContainer.GetCountdownTicks();
            if (timerDeltaTicks > 0 && Math.Abs(timerDeltaTicks - _prevWatchVideoTimeTicksUpdate) > TimeSpan.TicksPerSecond)
            {
                // Example: 7,540,000,000 ticks remaining gives 12 whole minutes and 340,000,000
                // leftover ticks, which is 34 seconds, shown as "12:34".
                _txtButton.GetComponent<Text>().text = string.Format(TimeFormat, timerDeltaTicks/TimeSpan.TicksPerMinute,
                    (timerDeltaTicks%TimeSpan.TicksPerMinute)/TimeSpan.TicksPerSecond);
                _prevWatchVideoTimeTicksUpdate = timerDeltaTicks;
            }
        }
    }
}
