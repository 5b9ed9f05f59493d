using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ScriptComponent for item in premium shop list
/// </summary>
public class PurchasesShopItem : MonoBehaviour
{
    /// <summary>
    /// Minutes and seconds with two digits each; for example 90 seconds shows as 01:30.
    /// </summary>
    private const string TimeFormat = "{0:00}:{1:00}";
    
    /// <summary>
    /// Image of item
    /// </summary>
    [SerializeField]
    private Image _image;

    /// <summary>
    /// Title of item
    /// </summary>
    [SerializeField]
    private LocalizedText _txtTitle;
    
    /// <summary>
    /// Description of item
    /// </summary>
    [SerializeField]
    private LocalizedText _txtDescription;
    
    /// <summary>
    /// Buy button
    /// </summary>
    [SerializeField]
    private Button _btn;
   
    /// <summary>
    /// Text for button
    /// </summary>
    [SerializeField]
    private LocalizedText _txtButton;
    
    /// <summary>
    /// Text color for locked button
    /// </summary>
    [SerializeField]
    private Color _lockedButtoTextColor;
    
    /// <summary>
    /// Sprite for locked button
    /// </summary>
    [SerializeField]
    private Sprite _lockedButtonSprite;
    
    /// <summary>
    /// Text color for unlocked button
    /// </summary>
    [SerializeField]
    private Color _unlockedButtonTextColor;
    
    /// <summary>
    /// Sprite for unlocked button
    /// </summary>
    [SerializeField]
    private Sprite _unlockedButtonSprite;
    
    /// <summary>
    /// Text color for purchased button
    /// </summary>
    [SerializeField]
    private Color _purchasedButtonTextColor;
    
    /// <summary>
    /// Sprite for purchased button
    /// </summary>
    [SerializeField]
    private Sprite _purchasedButtonSprite;
    
    /// <summary>
    /// Text color for watch button
    /// </summary>
    [SerializeField]
    private Color _watchButtonTextColor;
    
    /// <summary>
    /// Sprite for watch button
    /// </summary>
    [SerializeField]
    private Sprite _watchButtonSprite;
    
    /// <summary>
    /// Data for item (Purchase or Hint)
    /// </summary>
    private object _dataObject;

    /// <summary>
    /// Timer container
    /// </summary>
    private PurchasesShopItem.ITimerContainer _timerContainer;
    
    /// <summary>
    /// Remembered countdown timer time
    /// </summary>
    private long _prevWatchVideoTimeTicksUpdate = long.MinValue;

    /// <summary>
    /// Data for item (Purchase or Hint)
    /// </summary>
    public object DataObject
    {
        get
        {
            return _dataObject;
        }
        set
        {
            _dataObject = value;
            UpdateData();
        }
    }    
    
    /// <summary>
    /// Timer container
    /// </summary>
    public ITimerContainer TimerContainer
    {
        get
        {
            return _timerContainer;
        }
        set
        {
            _timerContainer = value;
        }
    }

    /// <summary>
    /// Updates UI with new data
    /// </summary>
    public void UpdateData()
    {
        if (_dataObject is Purchase)
        {
            Purchase purchase = (Purchase)_dataObject;
            _image.sprite = Resources.Load<Sprite>("ui/purchases/" + purchase.SpriteName);
            _txtTitle.SetText(purchase.TitleKey);
            _txtDescription.SetText(purchase.DescriptionKey);
            // A purchase shows as bought when its matching premium, VIP or free-upgrades state is
            // active.
            if ((purchase.Type == PurchaseType.Prem && VipPremHelper.IsPremActive()) ||
                (purchase.Type == PurchaseType.Vip && VipPremHelper.IsVipActive()) ||
                (purchase.Type == PurchaseType.Free && VipPremHelper.IsFreeUpgradesActive()))
            {
                _btn.image.overrideSprite = _purchasedButtonSprite;
                _btn.interactable = false;
                _txtButton.SetEnabled(true);
                _txtButton.GetComponent<Text>().color = _purchasedButtonTextColor;
                _txtButton.SetText("DialogPremShop_bought");
            }
            else
            {
                _btn.image.overrideSprite = _unlockedButtonSprite;
                _btn.interactable = true;
                // Localization is switched off here so that the raw price text set below is not
                // replaced by a key lookup.
                _txtButton.SetEnabled(false);
                _txtButton.GetComponent<Text>().color = _unlockedButtonTextColor;
                _txtButton.GetComponent<Text>().text = purchase.Price.ToString();
            }
        }
        else if (_dataObject is Hint)
        {
            Hint hint = (Hint)_dataObject;
            _image.sprite = Resources.Load<Sprite>("ui/hints/" + hint.SpriteName);
            _txtTitle.SetText(hint.TitleKey);
            _txtDescription.SetText(hint.WatchDescriptionKey);
            // TimerContainer must be set before a hint is assigned, or this call throws.
            if (_timerContainer.GetTimerTicks() > 0)
            {
                _btn.image.overrideSprite = _lockedButtonSprite;
                _btn.interactable = false;
                _txtButton.SetEnabled(false);
                _txtButton.GetComponent<Text>().color = _lockedButtoTextColor;
                // While locked, the text starts at a fixed 60:00 until Update writes the real
                // countdown.
                _txtButton.GetComponent<Text>().text = string.Format(TimeFormat, 
                    60,
                    0);
            }
            else
            {
                _btn.image.overrideSprite = _watchButtonSprite;
                _btn.interactable = true;
                _txtButton.SetEnabled(true);
                _txtButton.GetComponent<Text>().color = _watchButtonTextColor;
                _txtButton.SetText("DialogPremShop_watch");
            }
        }
    }

    private void Update()
    {
        // Only locked hint items tick the countdown; purchase items ignore this.
        if (_dataObject is Hint && !_btn.interactable)
        {
            long watchVideoCountdownTicks = _timerContainer.GetTimerTicks();
            if (watchVideoCountdownTicks > 0)
            {
                // The label is rewritten only after the countdown has moved more than one second
                // since the last write; the first pass always writes because the stored value
                // starts at long.MinValue.
                if (Math.Abs(watchVideoCountdownTicks - _prevWatchVideoTimeTicksUpdate) > TimeSpan.TicksPerSecond)    
                { 
                    // Ticks are split into whole minutes and leftover seconds; for example
                    // 750,000,000 ticks give 01:15.
                    _txtButton.GetComponent<Text>().text = string.Format(TimeFormat,
                        watchVideoCountdownTicks / TimeSpan.TicksPerMinute,
                        watchVideoCountdownTicks % TimeSpan.TicksPerMinute / TimeSpan.TicksPerSecond);
                    _prevWatchVideoTimeTicksUpdate = watchVideoCountdownTicks;    
                }
            }
            else
            {
                // When the timer reaches zero the item redraws itself as watchable.
                UpdateData();
            }
        }
    }

    /// <summary>
    /// Supplies the shared ad countdown in ticks, zero or less when an ad may be watched.
    /// </summary>
    public interface ITimerContainer
    {
        long GetTimerTicks();
    }
}
