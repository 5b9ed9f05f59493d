/*
 * Builds and refreshes the shop's item list from hints and purchases, and handles buying an item
 * or watching a video ad for it. UpdateCreateItems gathers all hints and purchases, sorts them and
 * binds each one to a PurchasesShopItem. It reuses the existing item objects and clones the sample
 * when it needs more. It also computes the remaining video cooldown, which the items read back
 * through GetTimerTicks. Update polls that cooldown and rebuilds the list once it runs out, and
 * the purchase and video callbacks rebuild it as well.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ScriptComponent for dialog windows PremiumContainer
/// </summary>
public class PurchaseShopDialogController : DialogController, PurchasesShopItem.ITimerContainer
{        
    /// <summary>
    /// Sample item prefab
    /// </summary>
    [SerializeField]
    private GameObject _itemSample;
    
    /// <summary>
    /// All items in container
    /// </summary>
    private List<GameObject> _items;
    
    /// <summary>
    /// Hint in being watched
    /// </summary>
    private Hint _videoIntentHint;

    /// <summary>
    /// Is hint video timer active
    /// </summary>
    private bool _timerActive;
    
    /// <summary>
    /// Hint video watch time
    /// </summary>
    private long _watchVideoTimeTicks;
    
    /// <summary>
    /// Time left for next video ad watch
    /// </summary>
    private long _watchVideoCountdownTicks;

    protected override void Start()
    {
        // The sample item itself is the first slot, so it is reused for the first data object
        // instead of staying as an empty template.
        _items = new List<GameObject> { _itemSample };

        UpdateCreateItems();
        
        base.Start();
    }
    
    /// <summary>
    /// Updates and creates deficient items
    /// </summary>
    private void UpdateCreateItems()
    {
        _watchVideoTimeTicks = HintHelper.GetHintForVideoWatchTime().Ticks;
        // The remaining cooldown is derived from the last watch time; a positive value means
        // watching another video is still locked.
        _watchVideoCountdownTicks = HintHelper.GetTimerDeltaTicks(_watchVideoTimeTicks);
        
        Transform parentTransform = _itemSample.GetComponent<RectTransform>().parent;
        
        List<object> dataObjects = new List<object>();
        foreach (Hint hint in HintContainer.GetHints())
        {
            dataObjects.Add(hint);
        }
        foreach (Purchase purchase in PurchasesContainer.GetPurchases())
        {
            dataObjects.Add(purchase);
        }
        
        // Puts purchases before hints, and orders each group by the integer value of its type;
        // e.g. any Purchase compared with any Hint sorts first. Any other object type throws.
        dataObjects.Sort((o1, o2) =>
        {
            if (o1 is Hint && o2 is Hint)
            {
                return (int) ((Hint) o1).Type - (int) ((Hint) o2).Type;
            }
            
            if (o1 is Hint)
            {
                return 1;
            }
            
            if (o2 is Hint)
            {
                return -1;
            }
            
            if (o1 is Purchase && o2 is Purchase)
            {
                return (int) ((Purchase) o1).Type - (int) ((Purchase) o2).Type;
            }
            
            throw new SystemException("Only Hint and Upgrade types allowed");
        });
        
        for (int i = 0; i < dataObjects.Count; i++)
        {
            if (i >= _items.Count)
            {
                // The list only grows here: when there are more data objects than items, a clone
                // of the sample is added under the same parent.
                _items.Add(Instantiate(_itemSample, parentTransform)); 
            }
            PurchasesShopItem purchasesShopItem = _items[i].GetComponent<PurchasesShopItem>();

            // The timer source must be set before DataObject, because assigning DataObject redraws
            // the item, and a hint item calls GetTimerTicks while doing so.
            purchasesShopItem.TimerContainer = this;
            purchasesShopItem.DataObject = dataObjects[i];
        }

        // Turns on per-frame polling in Update only while a cooldown is running.
        _timerActive = _watchVideoCountdownTicks > 0;
    }

    private void Update()
    {
        if (_timerActive)
        {
            _watchVideoCountdownTicks = HintHelper.GetTimerDeltaTicks(_watchVideoTimeTicks);
            if (_watchVideoCountdownTicks <= 0)
            {
                // The rebuild rereads the watch time, redraws the hint buttons and recomputes
                // _timerActive.
                UpdateCreateItems();
            }
        }
    }

    /// <summary>
    /// Called after click on item
    /// </summary>
    /// <param name="gameObject">item that generated click</param>
    public void OnItemClicked(GameObject gameObject)
    {

        if (gameObject.GetComponent<PurchasesShopItem>().DataObject is Purchase)
        {
            Purchase purchase = (Purchase) gameObject.GetComponent<PurchasesShopItem>().DataObject;
            Debug.Log("[PremPurchaseDialogController] " + purchase);
            PurchaseController.Instance.MakePurchase(purchase, OnPurchaseCompleted);
        }
        else
        {
            // Any data object that is not a Purchase is treated as a hint. It is kept so that
            // OnVideoFinished knows which hint type to grant.
            Hint hint = (Hint) gameObject.GetComponent<PurchasesShopItem>().DataObject;
            _videoIntentHint = hint;
            GetComponentInParent<CommonScene>().OpenVideoAd(OnVideoFinished);
        }
    }

    /// <summary>
    /// Called after purchase is completed
    /// </summary>
    /// <param name="error">error is any</param>
    public void OnPurchaseCompleted(string error)
    {
        // Refreshes before the toast on both success and failure, so the button states reflect the
        // outcome.
        UpdateCreateItems();
        
        if (!string.IsNullOrEmpty(error))
        {
            GetComponentInParent<CommonScene>().ShowToast("Toast_purchase_error", error);    
        }
        else
        {
            GetComponentInParent<CommonScene>().ShowToast("Toast_purchase_completed");
            SoundPlayer.Instance.PlaySound("sound_buy_premium", 0.2f);
        }
    }

    /// <summary>
    /// Called after video ad finished
    /// </summary>
    public void OnVideoFinished()
    {
        SoundPlayer.Instance.PlaySound("sound_buy_upgrade", 0.3f);
        // Grants one hint of the stored type, then stores the new watch time, so the following
        // rebuild starts a fresh cooldown and shows the hint buttons as locked.
        HintHelper.AddHintsCount(_videoIntentHint.Type, 1);
        HintHelper.SetHintForVideoWatchTime();
        UpdateCreateItems();
    }
    
    /// <summary>
    /// Opens window with game shop
    /// </summary>
    public void OpenGameShop()
    {
        GetComponentInParent<CommonScene>().OpenGameShop();
        Hide();
    }
    
    /// <summary>
    /// Opens window with inventory
    /// </summary>
    public void OpenInventory()
    {
        GetComponentInParent<CommonScene>().OpenInventory();
        Hide();
    }

    public long GetTimerTicks()
    {
        return _watchVideoCountdownTicks;
    }
}
