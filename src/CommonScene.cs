/*
 * Acts as the hub for one scene's UI root. On Awake it spawns the sound and music players and the
 * purchase, saving and notification helper objects, then handles navigation, dialogs, toasts,
 * first-time help overlays, rewarded ads and sharing. Before a scene switch, the payload is passed
 * through SceneChangeDataHelper under the keys "GAME" or "RESULT". Dialogs are instantiated from
 * serialized prefabs and handed to a DialogContainer built over this object's RectTransform, so
 * that container must exist before any Open method runs. The Escape key unwinds in order: a
 * visible help overlay first, then the top dialog, then the scene's configured back action.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class CommonScene : MonoBehaviour {
    
    /// <summary>
    /// Prefabs assigned in the Inspector; each Open or Show method instantiates a fresh copy on
    /// every call.
    /// </summary>
    [SerializeField]
    private GameObject _gameShopPrefab;
    [SerializeField]
    private GameObject _premShopPrefab;
    [SerializeField]
    private GameObject _inventoryPrefab;
    [SerializeField]
    private GameObject _settingsPrefab;
    [SerializeField]
    private GameObject _ratePrefab;
    [SerializeField]
    private GameObject _newLevelPrefab;
    [SerializeField]
    private GameObject _wheelPrefab;

    [SerializeField]
    private GameObject _twoButtonPrefab;
    [SerializeField]
    private GameObject _oneButtonPrefab;

    [SerializeField]
    private GameObject _toastPrefab;
    [SerializeField]
    private GameObject _soundPrefab;
    [SerializeField]
    private GameObject _musicPrefab;

    [SerializeField]
    private GameObject _mainMenuScreenHelpPrefab;
    [SerializeField]
    private GameObject _levelMenuScreenHelpPrefab;
    [SerializeField]
    private GameObject _gameScreenHelpPrefab;
    [SerializeField]
    private GameObject _inventoryDialogHelpPrefab;
    [SerializeField]
    private GameObject _resultScreenHelpPrefab;

    /// <summary>
    /// Set per scene in the Inspector; GoBack turns it into quitting or loading the main or level
    /// menu scene.
    /// </summary>
    [SerializeField]
    private BackAction _backAction;

    /// <summary>
    /// Last toast created; ShowToast hides it before creating the next one.
    /// </summary>
    private GameObject _currentToast;
    /// <summary>
    /// Created in Awake and exposed through the DialogContainer property; OnBackKey checks and pops
    /// its dialogs.
    /// </summary>
    private DialogContainer _dialogContainer;

    public DialogContainer DialogContainer { get { return _dialogContainer; } }

    /// <summary>
    /// Runs before Start, so the music prefab is already instantiated by the time Start reaches
    /// MusicPlayer.Instance through StartMusic. The helper GameObjects are built in code, one set
    /// per load of a scene that carries this component.
    /// </summary>
    private void Awake() {
        Instantiate(_soundPrefab);
        Instantiate(_musicPrefab);
        var controller = new GameObject("purchase_object");
        controller.AddComponent(typeof(PurchaseController));
        var saving = new GameObject("saving_object");
        saving.AddComponent(typeof(SavingHelper));
        var notification = new GameObject("notification_object");
        notification.AddComponent(typeof(NotificationHelper));
        // Needs a RectTransform on this object, the UI root that dialogs are shown against.
        _dialogContainer = new DialogContainer(gameObject.GetComponent<RectTransform>());
    }

    //Called after onAwake
    protected void Start () {
        // Starts the scene music, then registers a default rewarded-video listener without a
        // finish handler; OpenVideoAd swaps in a listener that carries one.
        StartMusic();
        //Appodeal
        AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(new RewardedVideoAdListener());
    }

    /// <summary>
    /// Stops any sound effects still playing when this scene object is destroyed, for example on a
    /// scene change.
    /// </summary>
    private void OnDestroy () {
        SoundPlayer.Instance.StopPlayingSounds();
    }

    /// <summary>
    /// The exam scene gets its own track at volume 0.02, and every other scene plays the game track
    /// at 0.005. OpenWheelDialog also calls this to restore music after the wheel closes.
    /// </summary>
    public void StartMusic()
    {
        if (SceneManager.GetActiveScene().name.Equals("GameScreenExam")) {
            MusicPlayer.Instance.PlayMusic("music_exam", 0.02f);
        } else {
            MusicPlayer.Instance.PlayMusic("music_game", 0.005f);
        }
    }

    /// <summary>
    /// On Android the hardware back button arrives as KeyCode.Escape, so both inputs go through
    /// OnBackKey.
    /// </summary>
    protected void Update () {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            OnBackKey();
        }
    }

    public enum BackAction {
        Quit, Main, Level
    }

    /// <summary>
    /// Back handling runs in priority order: an active help overlay is destroyed first; otherwise
    /// the top dialog is popped; only when neither exists does the scene go back. Example: with a
    /// help overlay over an open inventory dialog, the first press closes the help, the second
    /// closes the inventory, and the third leaves the scene.
    /// </summary>
    public void OnBackKey () {
        if (_currentHelp != null && _currentHelp.activeSelf) {
            _currentHelp.SetActive(false);
            Destroy(_currentHelp);
        }
        else if (_dialogContainer.HasActiveDialog()) {
            _dialogContainer.PopDialog();
        }
        else {
            GoBack();
        }
    }

    public void GoBack () {
        switch (_backAction) {
            case BackAction.Quit:
                Quit();
                break;
            case BackAction.Main:
                OpenMainScene();
                break;
            case BackAction.Level:
                OpenLevelsScene();
                break;
            default:
                // Reached only if the serialized value is none of the three enum members.
                throw new ArgumentOutOfRangeException();
        }
    }

    public void OpenMainScene () {
        SceneManager.LoadScene("MainMenu");
    }

    public void OpenLevelsScene () {
        SceneManager.LoadScene("LevelMenu");
    }

    /// <summary>
    /// The game is stored before any branch, so the next scene can read it under "GAME". A
    /// ThemeGame loads the theme screen unless it is already completed, in which case a one-button
    /// dialog appears instead and the stored object stays in place. Any other IGame loads the exam
    /// screen.
    /// </summary>
    public void OpenGameScene (IGame game) {
        SceneChangeDataHelper.AddObject("GAME", game);
        if (game as ThemeGame != null) {
            if (!game.IsCompleted()) {
                SceneManager.LoadScene("GameScreenTheme");
            } else {
                OpenOneButtonDialog("Dialog_theme_completed_title", "Dialog_theme_completed_body");
            }
        } else {
            SceneManager.LoadScene("GameScreenExam");
        }
    }

    /// <summary>
    /// Stores the result under "RESULT", then picks one of three result scenes by its type. An
    /// unknown type throws after the result has already been stored.
    /// </summary>
    public void OpenResultScene (GameResult result) {
        SceneChangeDataHelper.AddObject("RESULT", result);
        switch (result.Type) {
            case LevelResultType.Win:
                SceneManager.LoadScene("ResultScreenWin");
                break;
            case LevelResultType.Draw:
                SceneManager.LoadScene("ResultScreenDraw");
                break;
            case LevelResultType.Loose:
                SceneManager.LoadScene("ResultScreenLoose");
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// ShowHelp is called after the dialog is shown; it creates the inventory help only the first
    /// time, as tracked by HelpHelper.
    /// </summary>
    public void OpenInventory () {
        var obj = Instantiate(_inventoryPrefab);
        _dialogContainer.ShowDialog(obj);
        ShowHelp(HelpType.InventoryDialog);
    }

    public void OpenGameShop()
    {
        var obj = Instantiate(_gameShopPrefab);
        _dialogContainer.ShowDialog(obj);
    }

    public void OpenPremShop()
    {
        var obj = Instantiate(_premShopPrefab);
        _dialogContainer.ShowDialog(obj);
    }

    public void OpenSettings () {
        var obj = Instantiate(_settingsPrefab);
        _dialogContainer.ShowDialog(obj);
    }

    /// <summary>
    /// Does nothing once OpenRatePage has set the "rated" preference; OpenRateDialogForced ignores
    /// that flag.
    /// </summary>
    public void OpenRateDialog () {
        if (!PrefsHelper.GetBool("rated", false)) {
            var obj = Instantiate(_ratePrefab);
            _dialogContainer.ShowDialog(obj);
        }
    }

    public void OpenRateDialogForced () {
        var obj = Instantiate(_ratePrefab);
        _dialogContainer.ShowDialog(obj);
    }

    /// <summary>
    /// SetMindLevels is applied after ShowDialog, so the controller receives both levels once the
    /// dialog is already in the container.
    /// </summary>
    public void OpenNewLevelDialog(MindLevel prevLevel, MindLevel newLevel) {
        var obj = Instantiate(_newLevelPrefab);
        _dialogContainer.ShowDialog(obj);
        obj.GetComponent<NewLevelDialogController>().SetMindLevels(prevLevel, newLevel);
    }

    /// <summary>
    /// Switches to the fortune track before the wheel appears, and registers a hidden callback that
    /// restores scene music through StartMusic whenever the wheel dialog is hidden.
    /// </summary>
    public void OpenWheelDialog () {
        MusicPlayer.Instance.PlayMusic("music_fortune", 0.03f);
        var obj = Instantiate(_wheelPrefab);
        obj.GetComponent<DialogController>().AddHiddenDelegate(delegate(GameObject dialog) {
            StartMusic();
        });
        _dialogContainer.ShowDialog(obj);
    }

    /// <summary>
    /// Title and message are given as text keys; the overload below also passes format arguments
    /// for each. A null negative handler is passed on to the controller unchanged.
    /// </summary>
    public void OpenTwoButtonsDialog(string titleKey, string messageKey, TwoButtonsDialogController.PositiveHandler positiveHandler, TwoButtonsDialogController.NegativeHandler negativeHandler = null) {
        var obj = Instantiate(_twoButtonPrefab);
        obj.GetComponent<TwoButtonsDialogController>().SetTitle(titleKey).SetMessage(messageKey)
            .SetPositiveHandler(positiveHandler).SetNegativeHandler(negativeHandler);
        _dialogContainer.ShowDialog(obj);
    }

    public void OpenTwoButtonsDialog(string titleKey, object[] titleArgs, string messageKey, object[] messageArgs,
        TwoButtonsDialogController.PositiveHandler positiveHandler, TwoButtonsDialogController.NegativeHandler negativeHandler = null) {
        var obj = Instantiate(_twoButtonPrefab);
        obj.GetComponent<TwoButtonsDialogController>().SetTitle(titleKey, titleArgs).SetMessage(messageKey, messageArgs)
           .SetPositiveHandler(positiveHandler).SetNegativeHandler(negativeHandler);
        _dialogContainer.ShowDialog(obj);
    }

    /// <summary>
    /// The handler defaults to null and is passed on to SetPositiveHandler as given.
    /// </summary>
    public void OpenOneButtonDialog(string titleKey, string messageKey, OneButtonDialogController.Handler handler = null) {
        var obj = Instantiate(_oneButtonPrefab);
        obj.GetComponent<OneButtonDialogController>().SetTitle(titleKey).SetMessage(messageKey).SetPositiveHandler(handler);
        _dialogContainer.ShowDialog(obj);
    }


    /// <summary>
    /// Opens one of two social pages, chosen by LocaleHelper.IsVk().
    /// </summary>
    public void OpenSocialPage () {
        Application.OpenURL(LocaleHelper.IsVk() ? "https://vk.com/example_studio" : "https://www.facebook.com/groups/example_studio/");
    }

    /// <summary>
    /// Sets the "rated" flag as soon as the store page is requested, which suppresses later
    /// OpenRateDialog calls.
    /// </summary>
    public void OpenRatePage()
    {
        Application.OpenURL(string.Format("market://details?id={0}", "com.example.mindmega"));
        PrefsHelper.SetBool("rated", true);
    }

    /// <summary>
    /// When no rewarded video is loaded, nothing is shown and finishHandler is not registered.
    /// Otherwise the callbacks are replaced with a listener carrying finishHandler before the ad is
    /// shown.
    /// </summary>
    public void OpenVideoAd(RewardedVideoAdListener.FinishHandler finishHandler) {
        Debug.Log("[CommonScene] OpenVideoAd");
        if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO)) {
            AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(new RewardedVideoAdListener(finishHandler));
            AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
        }
    }

    /// <summary>
    /// Refreshes the LocalizedText components under this object after a language switch; by
    /// default, GetComponentsInChildren skips inactive objects.
    /// </summary>
    public void OnLanguageChanged() {
        var components = GetComponentsInChildren<LocalizedText>();
        foreach (var localizedText in components) {
            localizedText.UpdateText();
        }
    }

    /// <summary>
    /// Toast.Show receives this object's RectTransform together with the text key.
    /// </summary>
    public void ShowToast(string textKey) {
        if (_currentToast != null) {
            _currentToast.GetComponent<Toast>().Hide();
        }
        _currentToast = Instantiate(_toastPrefab);
        _currentToast.GetComponent<Toast>().Show(gameObject.GetComponent<RectTransform>(), textKey);
    }

    /// <summary>
    /// Works like the overload above, but also passes format arguments on to Toast.Show.
    /// </summary>
    public void ShowToast(string textKey, params object[] objects)
    {
        if (_currentToast != null)
        {
            _currentToast.GetComponent<Toast>().Hide();
        }
        _currentToast = Instantiate(_toastPrefab);
        _currentToast.GetComponent<Toast>().Show(gameObject.GetComponent<RectTransform>(), textKey, objects);
    }

    /// <summary>
    /// Overlay most recently created by ShowHelp; OnBackKey destroys it while it is active.
    /// </summary>
    private GameObject _currentHelp;

    /// <summary>
    /// Each help type appears at most once. The overlay is created under this object and activated,
    /// then HelpHelper marks the type as shown, so later calls for that type do nothing.
    /// </summary>
    public void ShowHelp(HelpType helpType) {
        if (!HelpHelper.IsShown(helpType)) {
            Debug.Log("[CommonScene] ShowHelp : " + helpType);
            switch (helpType) {
                case HelpType.MainMenuScreen:
                    _currentHelp = Instantiate(_mainMenuScreenHelpPrefab, gameObject.GetComponent<RectTransform>());
                    break;
                case HelpType.LevelMenuScreen:
                    _currentHelp = Instantiate(_levelMenuScreenHelpPrefab, gameObject.GetComponent<RectTransform>());
                    break;
                case HelpType.GameScreen:
                    _currentHelp = Instantiate(_gameScreenHelpPrefab, gameObject.GetComponent<RectTransform>());
                    break;
                case HelpType.InventoryDialog:
                    _currentHelp = Instantiate(_inventoryDialogHelpPrefab, gameObject.GetComponent<RectTransform>());
                    break;
                case HelpType.ResultScreen:
                    _currentHelp = Instantiate(_resultScreenHelpPrefab, gameObject.GetComponent<RectTransform>());
                    break;
                default:
                    throw new ArgumentOutOfRangeException("helpType", helpType, null);
            }
            _currentHelp.SetActive(true);
            HelpHelper.SetShown(helpType, true);
        }
    }
        /// <summary>
        /// The share text is a localized template filled with the question type's localized name
        /// and a store link. A screenshot is attached, and the native share view is anchored at the
        /// last touch position.
        /// </summary>
        public void ShareScreenshot(Question question) {
        VoxelBusters.NativePlugins.ShareSheet shareSheet = new VoxelBusters.NativePlugins.ShareSheet();
        shareSheet.Text = string.Format(TextHelper.GetText("ShareMessage_text"),
            TextHelper.GetText(ModelUtils.GetNameTextKey(question.Type)), "https://play.google.com/store/apps/details?id=com.example.mindmega");
        Debug.Log("[ConnonScene] ShareScreenshot : text='" + shareSheet.Text + "'");
        shareSheet.AttachScreenShot();
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        NPBinding.Sharing.ShowView(shareSheet);
    }

    /// <summary>
    /// Application.Quit has no effect when running inside the Unity editor.
    /// </summary>
    public void Quit () {
        Application.Quit();
    }

}
