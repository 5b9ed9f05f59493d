/*
 * Shop dialog that lists hints and upgrades in one scroll list and handles purchases and
 * hint-for-video rewards. UpdateCreateItems reads the last watch time, sorts all hints and
 * upgrades, and fills reused row objects. The dialog is also each row's timer source, so the rows
 * see the countdown cached here. Update refreshes that countdown while it is positive and rebuilds
 * the list once it runs out; buying an upgrade or finishing a video also rebuilds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class UpgradesShopDialogController : DialogController, UpgradeShopItem.ITimerContainer
{
    [SerializeField] private GameObject _itemSample;
    [SerializeField] private Text _moneyText;

    private List<GameObject> _items = new List<GameObject>();

    Hint _videoIntentHint;

    private long _watchVideoTimeTicks;
    private long _watchVideoCountdownTicks;
    private bool _timerActive;

    protected override void Start()
    {
        // Reset so the sample row fills the first slot, with clones added under the same parent.
        // The list is built before the base dialog start runs.
        _items = new List<GameObject> {_itemSample};

        UpdateCreateItems();

        base.Start();
    }

    private void UpdateCreateItems()
    {
        // The countdown is captured before sorting because the comparer and every row read it.
        _watchVideoTimeTicks = HintHelper.GetHintForVideoWatchTime().Ticks;
        _watchVideoCountdownTicks = HintHelper.GetTimerDeltaTicks(_watchVideoTimeTicks);

        Transform listRoot = _itemSample.GetComponent<RectTransform>().parent;

        List<object> datas = new List<object>();
        foreach (var hint in HintContainer.GetHints())
            datas.Add(hint);
        foreach (var upgrade in UpgradesContainer.GetUpgrades())
            datas.Add(upgrade);

        // Hints go before all upgrades when a video can be watched and after them while blocked;
        // among themselves they follow HintType order. Unlocked upgrades precede locked ones.
        // Among unlocked upgrades, unbought precede bought, then CompareUpgradesByLevel decides;
        // locked upgrades use that comparison reversed.
        datas.Sort(delegate(object o1, object o2)
        {
            if (o1 is Hint && o2 is Hint)
                return (int) ((Hint) o1).Type - (int) ((Hint) o2).Type;
            if (o1 is Hint)
                return _watchVideoCountdownTicks > 0 ? 1 : -1;
            if (o2 is Hint)
                return _watchVideoCountdownTicks > 0 ? -1 : 1;
            if (o1 is Upgrade && o2 is Upgrade)
            {
                Upgrade upgrade1 = (Upgrade) o1;
                Upgrade upgrade2 = (Upgrade) o2;
                if (!UpgradesHelper.IsUnlocked(upgrade1) && !UpgradesHelper.IsUnlocked(upgrade2))
                    return -ModelUtils.CompareUpgradesByLevel(upgrade1, upgrade2);
                if (UpgradesHelper.IsUnlocked(upgrade1) && !UpgradesHelper.IsUnlocked(upgrade2))
                    return -1;
                if (!UpgradesHelper.IsUnlocked(upgrade1) && UpgradesHelper.IsUnlocked(upgrade2))
                    return 1;
                if (UpgradesHelper.IsPurchased(upgrade1) && !UpgradesHelper.IsPurchased(upgrade2))
                    return 1;
                if (!UpgradesHelper.IsPurchased(upgrade1) && UpgradesHelper.IsPurchased(upgrade2))
                    return -1;
                else
                    return ModelUtils.CompareUpgradesByLevel(upgrade1, upgrade2);
            }
            throw new SystemException("Only Hint and Upgrade types allowed");
        });

        Debug.Log("newPurchaseItem before 0");

        for (int i = 0; i < datas.Count; i++)
        {
            if (i >= _items.Count)
                _items.Add(Instantiate(_itemSample, listRoot));

            UpgradeShopItem item = _items[i].GetComponent<UpgradeShopItem>();
            // The timer source must be set before DataObject, because assigning a hint redraws the
            // row, and the redraw queries the timer.
            item.TimerContainer = this;

            item.DataObject = datas[i];
        }

        _moneyText.text = MoneyHelper.GetMoney().ToString();

        // Only a positive countdown starts the per-frame refresh in Update.
        _timerActive = _watchVideoCountdownTicks > 0;
    }

    void Update()
    {
        if (_timerActive)
        {
            _watchVideoCountdownTicks = HintHelper.GetTimerDeltaTicks(_watchVideoTimeTicks);

            // Rebuilding at zero clears _timerActive, moves the hints back to the front and turns
            // their buttons into watch buttons.
            if (_watchVideoCountdownTicks <= 0)
                UpdateCreateItems();
        }
    }

    public void OnItemClicked(GameObject gameObject)
    {
        if (gameObject.GetComponent<UpgradeShopItem>().DataObject is Upgrade)
        {
            var upgrade = (Upgrade) gameObject.GetComponent<UpgradeShopItem>().DataObject;
            if (!UpgradesHelper.IsUnlocked(upgrade))
            {
                GetComponentInParent<CommonScene>()
                    .ShowToast("Toast_shop_locked", MindLevelHelper.GetMindLevelForUpgrade(upgrade).Number);
            }
            else if (!UpgradesHelper.IsPurchased(upgrade))
            {
                // The price is charged only when free upgrades are not active. After the purchase
                // is marked, the money label and the list are refreshed so the row shows as bought
                // and moves in the sort.
                if (VipPremHelper.IsFreeUpgradesActive() || MoneyHelper.GetMoney() >= upgrade.Price)
                {
                    if (!VipPremHelper.IsFreeUpgradesActive())
                        MoneyHelper.AddMoney(-upgrade.Price);

                    UpgradesHelper.SetUpgradePurchased(upgrade, true);
                    _moneyText.text = MoneyHelper.GetMoney().ToString();
                    UpdateCreateItems();
                    SoundPlayer.Instance.PlaySound("sound_buy_upgrade", 0.5f);
                }
                else
                {
                    GetComponentInParent<CommonScene>().ShowToast("Toast_shop_need_more_money");
                }
            }
        }
        else
        {
            // Any row that is not an upgrade is taken as a hint. It is remembered so that
            // OnVideoFinished knows which hint type to award after the confirm dialog and the
            // video ad.
            _videoIntentHint = (Hint) gameObject.GetComponent<UpgradeShopItem>().DataObject;
            GetComponentInParent<CommonScene>().OpenTwoButtonsDialog("Dialog_watch_video_hint_title",
                "Dialog_watch_video_hint_body", delegate
                {
                    GetComponentInParent<CommonScene>()
                        .OpenVideoAd(OnVideoFinished);
                });
        }
    }

    public void OnVideoFinished()
    {
        // Grants one hint of the chosen type and stamps the watch time, so the rebuild starts a
        // new block countdown and moves the hints after the upgrades.
        SoundPlayer.Instance.PlaySound("sound_buy_upgrade", 0.5f);
        HintHelper.AddHintsCount(_videoIntentHint.Type, 1);
        HintHelper.SetHintForVideoWatchTime();
        UpdateCreateItems();
    }

    public void OpenPremShop()
    {
        GetComponentInParent<CommonScene>().OpenPremShop();
        Hide();
    }

    public void OpenInventory()
    {
        GetComponentInParent<CommonScene>().OpenInventory();
        Hide();
    }

    public long GetCountdownTicks()
    {
        return _watchVideoCountdownTicks;
    }
}
