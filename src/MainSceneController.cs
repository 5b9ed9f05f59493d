/*
 * Main menu controller. Start sets up rewarded-video ads with their listener, clears the data
 * handed over by scene changes, keeps only the VK or only the Facebook button depending on locale,
 * and shows the player's level, experience and progress. That display is refreshed whenever a
 * "DataUpdated" message arrives, and the listener is removed in OnDestroy so a destroyed
 * controller is not called.
 */
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;

public class MainSceneController : MonoBehaviour
{
    [SerializeField] private ProgressBar _progressBar;
    [SerializeField] private GameObject _vkButton;
    [SerializeField] private GameObject _fbButton;
    [SerializeField] private LocalizedText _levelText;
    [SerializeField] private Text _currentExpText;
    [SerializeField] private Text _nextLevelExpText;

    private void Start()
    {
        Appodeal.disableLocationPermissionCheck();
        Appodeal.setRewardedVideoCallbacks(new RewardedVideoAdListener());
        Appodeal.initialize("YOUR_APPODEAL_APP_KEY", Appodeal.REWARDED_VIDEO);

        SceneChangeDataHelper.OnSceneDataRead();
        GetComponentInChildren<MindAnimContainer>().AnimSequence = AnimSequenceHelper.GetAnimSequence(AnimSequenceType.Main);

        if (LocaleHelper.IsVk())
        {
            _fbButton.SetActive(false);
        }
        else
        {
            _vkButton.SetActive(false);
        }

        // Fills the display once before subscribing, since later refreshes arrive only through the
        // message.
        OnDataUpdated();
        Messenger.AddListener("DataUpdated", OnDataUpdated);

        GetComponent<CommonScene>().ShowHelp(HelpType.MainMenuScreen);
    }

    private void OnDataUpdated()
    {
        _levelText.SetText("MainScene_level_f", MindLevelHelper.GetCurrentLevel().Number);
        _progressBar.SetProgress(MindLevelHelper.GetProgress());

        // At the top level there is no next threshold, so the experience numbers are hidden.
        if (!MindLevelHelper.IsTopLevel())
        {
            _currentExpText.text = ExpHelper.GetExp().ToString();
            _nextLevelExpText.gameObject.SetActive(true);
            _nextLevelExpText.text = "/" + MindLevelHelper.GetNextLevel().Exp;
        }
        else
        {
            _currentExpText.text = string.Empty;
            _nextLevelExpText.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("DataUpdated", OnDataUpdated);
    }
}
