using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ScriptComponent for toast
/// </summary>
public class Toast : MonoBehaviour
{    
    void Start ()
    {        
    }

    /// <summary>
    /// Shows toast with given parameters
    /// </summary>
    /// <param name="parentTransform">Parent transform</param>
    /// <param name="textKey">Text key</param>
    public void Show(RectTransform parentTransform, string textKey)
    {
        GetComponentInChildren<LocalizedText>().SetText(textKey);

        ((RectTransform)transform).SetParent(parentTransform);
        gameObject.SetActive(true);

        StartCoroutine(PostHide());
    }    
    
    /// <summary>
    /// Shows toast with given parameters
    /// </summary>
    /// <param name="parentTransform">Parent transform</param>
    /// <param name="textKey">Text key</param>
    public void Show(RectTransform parentTransform, string textKey, params object[] objects)
    {
        GetComponentInChildren<LocalizedText>().SetText(textKey, objects);

        ((RectTransform)transform).SetParent(parentTransform);
        gameObject.SetActive(true);

        StartCoroutine(PostHide());
    }

    /// <summary>
    /// Hides this toast
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        // Hiding destroys the toast, so each instance is shown only once.
        Destroy(gameObject);
    }

    private IEnumerator<WaitForSeconds> PostHide()
    {
        // The toast stays visible for 2.5 seconds before it is destroyed.
        yield return new WaitForSeconds(2.5f);
        Hide();
    }
}
