// Stand-in for UnityEngine.UI: Text and Image (on their Graphic base) and Button (on its Selectable base).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color _color = Color.white;

        public Color color { get => _color; set => _color = value; }

        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class Text : Graphic
    {
        [SerializeField] private string _text = "";

        public string text { get => _text; set => _text = value ?? ""; }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite _sprite;
        private Sprite _overrideSprite;

        public Sprite sprite { get => _sprite; set => _sprite = value; }

        // Reads back the sprite shown: the override when set, else the sprite.
        public Sprite overrideSprite { get => _overrideSprite != null ? _overrideSprite : _sprite; set => _overrideSprite = value; }

        // Sizes the rect to the shown sprite's pixel size.
        public void SetNativeSize()
        {
            Sprite shown = overrideSprite;
            if (shown != null) rectTransform.sizeDelta = new Vector2(shown.rect.width, shown.rect.height);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool _interactable = true;

        public bool interactable { get => _interactable; set => _interactable = value; }

        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => _onClick;

        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
