// Stand-in for UnityEngine.UI: Text, Image and Button, each on a RectTransform.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Text : MonoBehaviour
    {
        private string _text = "";

        public Color color { get; set; }

        public string text { get => _text; set => _text = value ?? ""; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Image : MonoBehaviour
    {
        private Sprite _overrideSprite;

        public Sprite sprite { get; set; }

        // Reads back the sprite shown: the override when set, else the sprite.
        public Sprite overrideSprite { get => _overrideSprite != null ? _overrideSprite : sprite; set => _overrideSprite = value; }

        // Sizes the rect to the shown sprite's pixel size.
        public void SetNativeSize()
        {
            Sprite shown = overrideSprite;
            if (shown != null) GetComponent<RectTransform>().sizeDelta = new Vector2(shown.rect.width, shown.rect.height);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        public Image image => GetComponent<Image>();

        // The click list that a layout fills, as the editor's OnClick list does.
        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;

        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
