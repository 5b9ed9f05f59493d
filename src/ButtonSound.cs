/*
 * Plays the shared click sound at volume 0.1 whenever a pointer presses down on this UI object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonSound : MonoBehaviour, IPointerDownHandler {
	// Use this for initialization
	void Start () {
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SoundPlayer.Instance.PlaySound("sound_click", 0.1f);
    }
}
