using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Toggle button
/// </summary>
public class ToggleImageTextButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Image for button
    /// </summary>    
    [SerializeField]
    private Image _image;

    /// <summary>
    /// Text for Button
    /// </summary>
    [SerializeField]
    private LocalizedText _text;
    
    /// <summary>
    /// Image for checked unpressed state
    /// </summary>
    [SerializeField]
    private Sprite _checkedSprite;

    /// <summary>
    /// Image for checked pressed state
    /// </summary>
    [SerializeField]
    private Sprite _checkedSpritePressed;

    /// <summary>
    /// Image for unchecked unpressed state
    /// </summary>
    [SerializeField]
    private Sprite _uncheckedSprite;

    /// <summary>
    /// Image for unchecked pressed state
    /// </summary>    
    [SerializeField]
    private Sprite _uncheckedSpritePressed;

    /// <summary>
    /// Text for checked state
    /// </summary>
    [SerializeField]
    private string _textKeyChecked;

    /// <summary>
    /// Text for unchecked state
    /// </summary>    
    [SerializeField]
    private string _textKeyUnchecked;

    /// <summary>
    /// Change check event
    /// </summary>    
    [SerializeField]    
    private CheckChange _checkChange;

    /// <summary>
    /// Is checked
    /// </summary>
    private bool _checked;

    /// <summary>
    /// Is pressed
    /// </summary>    
    private bool _pressed;

    private void Start()
    {
        
    }
    
    /// <summary>
    /// Is checked
    /// </summary>
    public bool Checked
    {
        get
        {
            return _checked;
        }
        set
        {
            // Every assignment fires the change event, even when the value is the same as before.
            _checked = value;
            UpdateState();
            
            Debug.Log("[ToggleImageTextButton] Checked= " + _checked);

            _checkChange.Invoke(_checked);
        }
    }

    /// <summary>
    /// Update UI data
    /// </summary>
    private void UpdateState()
    {
        if (_checked)
        {
            // The sprite follows both the checked state and whether the pointer is held down.
            _image.sprite = _pressed ? _checkedSpritePressed : _checkedSprite;
            _text.SetText(_textKeyChecked);
        }
        else
        {
            _image.sprite = _pressed ? _uncheckedSpritePressed : _uncheckedSprite;
            _text.SetText(_textKeyUnchecked);
        }
    }

    [System.Serializable]
    public class CheckChange : UnityEvent<bool>
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A click flips the state and so always fires the change event.
        Checked = !_checked;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _pressed = true;
        UpdateState();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _pressed = false;
        UpdateState();
    }
}
