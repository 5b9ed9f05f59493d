/*
 * Shrinks this UI element to 90% of its current scale while pressed, and restores the scale
 * captured at press time on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class ScaleButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    private Vector3 initialScale;
	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	    
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        var rectTransform = this.gameObject.GetComponent<RectTransform>();
        // Captured on each press, so a scale of 1.0 becomes 0.9 and returns to 1.0 on release.
        initialScale = rectTransform.localScale;
        rectTransform.localScale = this.initialScale * 0.9f;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        var rectTransform = this.gameObject.GetComponent<RectTransform>();
        rectTransform.localScale = this.initialScale;
    }
}
