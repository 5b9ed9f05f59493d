/*
 * Settings dialog that mirrors and changes the sound, music and notification switches, shows the
 * app version, and starts the save, load, reset and purchase-restore operations. Start copies each
 * player's or helper's current state into its toggle, and the On...CheckChanged handlers write a
 * new state back to the matching player or helper. Save, load and restore finish through callbacks
 * that show a toast. A successful load and a confirmed reset both broadcast "DataUpdated" so that
 * other listeners can reload.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ScriptComponent for dialog windows SettingsDialogContainer
/// </summary>
public class SettingsDialogController : DialogController
{
    /// <summary>
    /// Toggle button for sound
    /// </summary>
    [SerializeField]
    private ToggleImageTextButton _soundBtn;
    
    /// <summary>
    /// Toggle button for music
    /// </summary>
    [SerializeField]
    private ToggleImageTextButton _musicBtn;
    
    /// <summary>
    /// Toggle button for notifications
    /// </summary>
    [SerializeField]
    private ToggleImageTextButton _notificationBtn;
    
    /// <summary>
    /// Text for version
    /// </summary>
    [SerializeField]
    private Text _versionText;

    private void Start()
    {
        // Assigning Checked also redraws the toggle and raises its change event, so any handler
        // wired to that event runs here with the value just read.
        _soundBtn.Checked = SoundPlayer.Instance.IsEnabled();
        _musicBtn.Checked = MusicPlayer.Instance.IsEnabled();
        _notificationBtn.Checked = NotificationHelper.Instance.IsEnabled();

        _versionText.text = "v" + Application.version;
    }    
    
    /// <summary>
    /// Saves game
    /// </summary>
    public void SaveGame()               
    {
        Debug.Log("[SettingsController] SaveGame: " + PrefHashedValContainer.ToJsonString());

        SavingHelper.Instance.SaveGame((bool success) =>
        {
            // The callback can arrive after this dialog or its scene has been destroyed. Unity's
            // overloaded equality makes a destroyed object compare equal to null, so the toast is
            // skipped instead of touching a destroyed object.
            if (this == null || GetComponentInParent<CommonScene>() == null)
            {
                return;
            }     
            if (success)
            {
                GetComponentInParent<CommonScene>().ShowToast("Toast_save_completed");    
            }
            else
            {
                GetComponentInParent<CommonScene>().ShowToast("Toast_save_error");
            }
        });
    }
    
    /// <summary>
    /// Loads game
    /// </summary>
    public void LoadGame()
    {
        Debug.Log("[SettingsController] LoadGame: ");
        
        SavingHelper.Instance.LoadGame(delegate(bool success)
        {
            if (this == null || GetComponentInParent<CommonScene>() == null)
            {
                return;
            }

            if (success)
            {
                GetComponentInParent<CommonScene>().ShowToast("Toast_load_completed");
                
                // Tells DataUpdated listeners to refresh after a successful load; a failed load
                // only shows an error toast.
                Messenger.Broadcast("DataUpdated");
            }
            else
            {
                GetComponentInParent<CommonScene>().ShowToast("Toast_load_error");
            }
        });
    }
    
    /// <summary>
    /// Called after checkbox for sound changed
    /// </summary>
    /// <param name="check"></param>
    public void OnSoundCheckChanged(bool check)
    {
        SoundPlayer.Instance.SetEnabled(check);
        Debug.Log("[SettingsController] OnSoundCheckChanged: " + check);
    }
    
    /// <summary>
    /// Called after checkbox for music changed
    /// </summary>
    /// <param name="check"></param>
    public void OnMusicCheckChanged(bool check)
    {
        MusicPlayer.Instance.SetEnabled(check);
        Debug.Log("[SettingsController] OnMusicCheckChanged: " + check);
    }
    
    /// <summary>
    /// Called after checkbox for notifications
    /// </summary>
    /// <param name="check"></param>
    public void OnNotificationsCheckChanged(bool check)
    {
        Debug.Log("[SettingsController] OnNotificationsCheckChanged: " + check);

        NotificationHelper.Instance.SetEnabled(check);
    }

    /// <summary>
    /// Called after changing of language
    /// </summary>
    public void ChangeLanguage()
    {
        // Only logs; no language change happens here.
        Debug.Log("[SettingsController] ChangeLanguage: ");
    }
    
    /// <summary>
    /// Reset all data for user
    /// </summary>                    
    public void ResetProgress()
    {
        Debug.Log("[SettingsController] ResetProgress: ");

        GetComponentInParent<CommonScene>().OpenTwoButtonsDialog("Dialog_reset_progress_title", 
            "Dialog_reset_progress_body",
            delegate
            {
                // Runs only from the confirmation dialog's callback. The reset is followed by the
                // same DataUpdated broadcast that a load uses, and then a toast.
                PrefHashedValContainer.Reset();
                Messenger.Broadcast("DataUpdated");
                GetComponentInParent<CommonScene>().ShowToast("Toast_progress_reset");
                    
            }, 
            null);
    }
    
    /// <summary>
    /// Restores all purchases
    /// </summary>
    public void RestorePurchases()
    {
        Debug.Log("[SettingsController] RestorePurchases: ");

        PurchaseController.Instance.RestoreCompletedTransactions(delegate (string error) {         
            
            // A null or empty error string counts as success; otherwise the error text is passed
            // as a parameter to the error toast.
            if (string.IsNullOrEmpty(error))
            {
                GetComponentInParent<CommonScene>().ShowToast("Toast_purchase_restore_completed");
            }
            else
            {
                GetComponentInParent<CommonScene>().ShowToast("Toast_purchase_restore_error", error);   
            }

        });

    }
}
