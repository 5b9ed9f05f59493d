/// <summary>
/// ScriptComponent for dialog window RateDialogController
/// </summary>
public class RateDialogController : DialogController
{
    /// <summary>
    /// Opens rate page
    /// </summary>
    public void Rate()
    {
        // The dialog hides once the rate page has been requested.
        GetComponentInParent<CommonScene>().OpenRatePage();
        Hide();
    }
}
