/*
 * One slice of the prize wheel. Assigning WheelPrize loads the prize's sprite from Resources,
 * colours the value text by prize kind and writes ValueText. Money-adding prizes use the plus
 * colour, money-removing prizes use the minus colour, and every other type uses the default
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelItem : MonoBehaviour
{
    [SerializeField] private Image _img;
    [SerializeField] private Text _text;
    [SerializeField] private Color _smilePlusTextColor;
    [SerializeField] private Color _smileMinusTextColor;
    [SerializeField] private Color _defaultTextColor;

    private WheelPrize _wheelPrize;

    public WheelPrize WheelPrize
    {
        get { return _wheelPrize; }
        set
        {
            _wheelPrize = value;

            // All drawing happens in this setter, so reassigning a prize always redraws the slice.
            _img.sprite = Resources.Load<Sprite>(_wheelPrize.SpriteName);

            if (_wheelPrize.Type == PrizeType.SmilePlus1 || _wheelPrize.Type == PrizeType.SmilePlus2 ||
                _wheelPrize.Type == PrizeType.SmilePlus3)
            {
                _text.color = _smilePlusTextColor;
            }
            else if (_wheelPrize.Type == PrizeType.SmileMinus1 || _wheelPrize.Type == PrizeType.SmileMinus2 ||
                     _wheelPrize.Type == PrizeType.SmileMinus3)
            {
                _text.color = _smileMinusTextColor;
            }
            else
            {
                _text.color = _defaultTextColor;
            }

            _text.text = _wheelPrize.ValueText;
        }
    }
}
