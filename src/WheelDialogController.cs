/*
 * Prize wheel dialog that lays prize items around a circle, spins to a weighted-random prize and
 * applies its reward. WheelHelper reports whether a turn is free, paid by watching a video ad, or
 * locked behind a countdown. TryTurnWheel picks the path, and TurnWheel sets a destination angle
 * that Update eases toward each frame. When the wheel stops, OnWheelStopped records which kind of
 * turn was used, shows the prize and grants it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class WheelDialogController : DialogController
{
    [SerializeField] private GameObject _wheel;
    [SerializeField] private GameObject _wheelItem;
    [SerializeField] private Button _turnButtonTexture;
    [SerializeField] private Button _turnButtonAction;
    [SerializeField] private GameObject _turnButtonText;

    [SerializeField] private Image _prizeImage;
    [SerializeField] private LocalizedText _prizeDescriptionText;

    [SerializeField] private Sprite _watchForFreeSprite;
    [SerializeField] private Sprite _watchForVideoSprite;
    [SerializeField] private Sprite _watchLockedSprite;

    /// <summary>
    /// Angle per prize in radians and the total of all prize weights; both are recomputed by
    /// UpdateCreateItems.
    /// </summary>
    private float _sectorSizeRad;
    private float _probabilitySum;
    private GameObject _targetWheelItem;

    /// <summary>
    /// Total rotation applied to the wheel so far, in radians.
    /// </summary>
    private float _currentAngleRad;

    private float _destAngle;
    private float _deltaRotation;
    
    private bool _wheelActive;

    private readonly List<GameObject> _wheelItems = new List<GameObject>();

    private const string TimeFormat = "{0:00}:{1:00}:{2:00}";

    protected override void Start()
    {
        base.Start();

        _wheelItem.SetActive(false);

        _prizeImage.gameObject.SetActive(false);
        _prizeDescriptionText.SetText(string.Empty);

        // The button state is re-evaluated whenever the countdown timer raises its event.
        _turnButtonText.GetComponent<CountdownTimer>().CountDownEvent += UpdateButtonState;
        UpdateButtonState();

        UpdateCreateItems();
    }

    private void UpdateCreateItems()
    {
        var prizeDatas = WheelPrizeContainer.GetPrizeDatas();

        // With 8 prizes, each sector spans 2π/8 = π/4 radians.
        _sectorSizeRad = 2*Mathf.PI/prizeDatas.Count;

        RectTransform itemSampleRectTrans = _wheelItem.GetComponent<RectTransform>();

        _probabilitySum = 0;

        for (int i = 0; i < prizeDatas.Count; i++)
        {
            var prizeData = prizeDatas[i];

            _probabilitySum += prizeData.Probability;

            // Items are created only for indexes not yet present. Existing items are reused and
            // just receive new prize data below.
            if (i >= _wheelItems.Count)
            {
                var wheelItem = Instantiate(_wheelItem, itemSampleRectTrans.parent);
                var rectTransform = wheelItem.GetComponent<RectTransform>();
                // The template's anchored y is used as the radius r, and item i sits at angle
                // sectorSize·i clockwise from the top. For example, with 8 prizes item 2 lands at
                // (r, 0). The item is then turned clockwise by the same angle so that its up
                // direction points away from the centre.
                rectTransform.anchoredPosition = new Vector2(
                    itemSampleRectTrans.anchoredPosition.y*Mathf.Sin(_sectorSizeRad*i),
                    itemSampleRectTrans.anchoredPosition.y*Mathf.Cos(_sectorSizeRad*i));
                rectTransform.Rotate(0, 0, -_sectorSizeRad*i*Mathf.Rad2Deg);
                _wheelItems.Add(wheelItem);
                wheelItem.SetActive(true);
            }

            _wheelItems[i].GetComponent<WheelItem>().WheelPrize = prizeData;
        }
    }

    private void UpdateButtonState()
    {
        if (WheelHelper.TurnEnabledForFree())
        {
            _turnButtonText.GetComponent<LocalizedText>().SetEnabled(true);
            _turnButtonText.GetComponent<LocalizedText>().SetText("DialogWheel_turn_wheel");
            _turnButtonTexture.image.overrideSprite = _watchForFreeSprite;
        }
        else if (WheelHelper.TurnEnabledForVideo())
        {
            _turnButtonText.GetComponent<LocalizedText>().SetEnabled(true);
            _turnButtonText.GetComponent<LocalizedText>().SetText("DialogWheel_turn_wheel");
            _turnButtonTexture.image.overrideSprite = _watchForVideoSprite;
        }
        else
        {
            _turnButtonText.GetComponent<LocalizedText>().SetEnabled(false);
            _turnButtonText.GetComponent<Text>().text = string.Empty;
            _turnButtonText.GetComponent<CountdownTimer>()
                .Setup(WheelHelper.GetLowestWatchTime(), WheelHelper.WheelBlockTime);
            _turnButtonTexture.image.overrideSprite = _watchLockedSprite;
        }
    }


    public void TryTurnWheel()
    {
        if (_wheelActive)
            return;

        // Free turns are checked first. A video turn goes through a confirm dialog and starts only
        // from the ad's finish callback.
        if (WheelHelper.TurnEnabledForFree())
        {
            TurnWheel();
        }
        else if (WheelHelper.TurnEnabledForVideo())
        {
            GetComponentInParent<CommonScene>().OpenTwoButtonsDialog("Dialog_watch_video_wheel_title",
                "Dialog_watch_video_wheel_body", delegate
                {
                    GetComponentInParent<CommonScene>()
                        .OpenVideoAd(OnVideoFinished);
                });
        }
        else
        {
            GetComponentInParent<CommonScene>().ShowToast("Toast_wheel_locked");
        }
    }

    private void TurnWheel()
    {
        // Set first so that TryTurnWheel ignores further taps until the wheel stops. The items are
        // then refreshed so the weights and their total match the current prize data before a
        // prize is drawn.
        _wheelActive = true;

        UpdateButtonState();
        UpdateCreateItems();

        _prizeImage.gameObject.SetActive(false);
        _prizeDescriptionText.SetText(string.Empty);

        // C# % keeps the sign of the dividend, so this leaves the angle within one turn in either
        // direction without changing the wheel's orientation.
        _currentAngleRad %= 2*Mathf.PI;

        _targetWheelItem = GetRandomPrizeItem();

        // Positive z rotation turns the wheel counter-clockwise, so rotating by item i's placement
        // angle brings it to where item 0 sits at rest. The integer Random.Range calls return 0–1
        // and 0–3, giving 3 to 6 extra full turns in a random direction; for example, index 3 of 8
        // with 4 positive turns aims at 8π + 3π/4.
        var targetItemIndexMinAngle = _sectorSizeRad*_wheelItems.IndexOf(_targetWheelItem);
        if (Random.Range(0, 2) == 1)
            _destAngle = (3 + Random.Range(0, 4))*Mathf.PI*2 + targetItemIndexMinAngle;
        else
            _destAngle = -(3 + Random.Range(0, 4))*Mathf.PI*2 + targetItemIndexMinAngle;

        Debug.Log("[WheelDialogController] target: " + _targetWheelItem.GetComponent<WheelItem>().WheelPrize);
        Debug.Log("[WheelDialogController] target i: " + _wheelItems.IndexOf(_targetWheelItem) + "; a: " +
                  targetItemIndexMinAngle + "; ss: " + _sectorSizeRad);
        Debug.Log("[WheelDialogController] target d: " + _destAngle);
    }

    private void OnVideoFinished()
    {
        TurnWheel();
    }


    void Update()
    {
        if (_wheelActive)
        {
            // Each frame moves by half of the remaining angle plus a small constant, per second
            // and scaled by deltaTime, so the wheel slows near the end but still arrives. The step
            // is clamped so it never passes the destination. With 12.57 rad left at 0.02 s per
            // frame, the step is about 0.128 rad.
            if (_destAngle > _currentAngleRad)
            {
                _deltaRotation = (_destAngle + 0.20943952f - _currentAngleRad)/2*
                                 Time.deltaTime;
                if (_deltaRotation > _destAngle - _currentAngleRad)
                    _deltaRotation = _destAngle - _currentAngleRad;
            }
            else
            {
                _deltaRotation = (_destAngle - 0.20943952f - _currentAngleRad)/2*
                                 Time.deltaTime;
                if (_deltaRotation < _destAngle - _currentAngleRad)
                    _deltaRotation = _destAngle - _currentAngleRad;
            }
            _currentAngleRad += _deltaRotation;
            _wheel.GetComponent<RectTransform>().Rotate(0, 0, _deltaRotation*Mathf.Rad2Deg);

            // Once within the tolerance, the spin ends and the reward is applied.
            if (Mathf.Abs(_currentAngleRad - _destAngle) < 0.017453292f)
            {
                _wheelActive = false;
                Debug.Log("[WheelDialogController] target rd: " + _destAngle);
                OnWheelStopped();
            }
        }
    }

    /// <summary>
    /// Draws a weighted item by matching a value in [0, _probabilitySum] against running weight
    /// totals. With weights 1, 2, 1 and a draw of 2.5, the totals are 1 and then 3, so the second
    /// item wins. The first item is the fallback if no total reaches the draw.
    /// </summary>
    private GameObject GetRandomPrizeItem()
    {
        var random = Random.Range(0, _probabilitySum);
        float probSum = 0;

        foreach (var wheelItem in _wheelItems)
        {
            probSum += wheelItem.GetComponent<WheelItem>().WheelPrize.Probability;
            if (probSum >= random)
                return wheelItem;
        }

        return _wheelItems[0];
    }

    private void OnWheelStopped()
    {
        // Turn use is recorded when the wheel stops, with the same priority as TryTurnWheel: a
        // free turn is consumed before a video one, and if neither is available the method throws.
        if (WheelHelper.TurnEnabledForFree())
            WheelHelper.SetUsedForFree();
        else if (WheelHelper.TurnEnabledForVideo())
            WheelHelper.SetUsedForVideo();
        else
            throw new SystemException("Wheel not enabled but used.");

        WheelPrize prize = _targetWheelItem.GetComponent<WheelItem>().WheelPrize;

        _prizeImage.gameObject.SetActive(true);
        _prizeImage.sprite = Resources.Load<Sprite>(prize.SpriteName);
        _prizeDescriptionText.SetText(prize.DescriptionKey);

        // Money prizes add or subtract WheelHelper's amount for the type, and hint packs add fixed
        // counts to all three hint types. GoldLens, Prem and BetterUpgrade grant their item or
        // status, and types without a case only show the prize.
        switch (prize.Type)
        {
            case PrizeType.SmilePlus1:
            case PrizeType.SmilePlus2:
            case PrizeType.SmilePlus3:
                MoneyHelper.AddMoney(WheelHelper.GetMoneyPlusValue(prize.Type));
                break;
            case PrizeType.SmileMinus1:
            case PrizeType.SmileMinus2:
            case PrizeType.SmileMinus3:
                MoneyHelper.AddMoney(-WheelHelper.GetMoneyMinusValue(prize.Type));
                break;
            case PrizeType.HintPack1:
                HintHelper.AddHintsCount(HintType.RandomLetter, 3);
                HintHelper.AddHintsCount(HintType.FirstAndLast, 1);
                HintHelper.AddHintsCount(HintType.RemoveRedundant, 1);
                break;
            case PrizeType.HintPack2:
                HintHelper.AddHintsCount(HintType.RandomLetter, 1);
                HintHelper.AddHintsCount(HintType.FirstAndLast, 3);
                HintHelper.AddHintsCount(HintType.RemoveRedundant, 1);
                break;
            case PrizeType.HintPack3:
                HintHelper.AddHintsCount(HintType.RandomLetter, 1);
                HintHelper.AddHintsCount(HintType.FirstAndLast, 1);
                HintHelper.AddHintsCount(HintType.RemoveRedundant, 3);
                break;
            case PrizeType.HintPack4:
                HintHelper.AddHintsCount(HintType.RandomLetter, 4);
                HintHelper.AddHintsCount(HintType.FirstAndLast, 3);
                HintHelper.AddHintsCount(HintType.RemoveRedundant, 2);
                break;
            case PrizeType.HintPack5:
                HintHelper.AddHintsCount(HintType.RandomLetter, 3);
                HintHelper.AddHintsCount(HintType.FirstAndLast, 4);
                HintHelper.AddHintsCount(HintType.RemoveRedundant, 2);
                break;
            case PrizeType.HintPack6:
                HintHelper.AddHintsCount(HintType.RandomLetter, 3);
                HintHelper.AddHintsCount(HintType.FirstAndLast, 2);
                HintHelper.AddHintsCount(HintType.RemoveRedundant, 4);
                break;
            case PrizeType.GoldLens:
                UpgradesHelper.SetUpgradePurchased(UpgradesContainer.GetUpgrade(UpgradeType.LensTier3), true);
                break;
            case PrizeType.Prem:
                VipPremHelper.SetPremActive(true);
                break;
            case PrizeType.BetterUpgrade:
                UpgradesHelper.SetUpgradePurchased(WheelHelper.GetBetterUpgrade(), true);
                break;
        }


        // Refreshed so the button reflects the turn just used, for example by switching to the
        // locked countdown.
        UpdateButtonState();

        _wheelActive = false;
    }
}
