using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Language switcher
/// </summary>
public class LanguageSwitcher : MonoBehaviour
{
    /// <summary>
    /// Text widget for current language
    /// </summary>
    [SerializeField]
    public Text _currentLanguageText;
    
    /// <summary>
    /// Text widget for next language
    /// </summary>
    [SerializeField]
    public Text _nextLanguageText;

	void Start ()
	{
	    UpdateTexts();
	}

    /// <summary>
    /// Change current language
    /// </summary>
	public void ChangeLanguage()
    {
        // The labels are refreshed after switching, then the scene is told so other texts can
        // update.
        LocaleHelper.SwitchToNextLocale();
        
        UpdateTexts();

        GetComponentInParent<CommonScene>().OnLanguageChanged();
    }

    /// <summary>
    /// Update language texts
    /// </summary>
    private void UpdateTexts()
    {
        // Shows the current locale name and the one the next tap would switch to.
        _currentLanguageText.text = LocaleHelper.GetCurrentLocaleName();
        _nextLanguageText.text = LocaleHelper.GetNextLocaleName();
    }
}
