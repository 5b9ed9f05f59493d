/*
 * Result screen for a loss. A theme loss deducts money and offers a skip paid for by a rewarded
 * video, limited to once per hour through a time saved in prefs. An exam with exactly one error
 * and the CloverTattoo upgrade offers to continue instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class LooseResultSceneController : ResultSceneController
{
    private const string TimeFormat = "{0:00}:{1:00}"; // mm:ss
    /// <summary>
    /// Prefs key holding the UTC time of the last video skip.
    /// </summary>
    private const string SkipTimePref = "level_skip_time";
    private const long SkipBlockTimeTicks = Constants.TicksPerHour; // 1 час в тиках

    [SerializeField] private LocalizedText _buttonTextLine1;
    [SerializeField] private LocalizedText _buttonTextLine2;
    [SerializeField] private Button _skipButton;
    [SerializeField] private GameObject _skipText;

    /// <summary>
    /// Set once a skip has been earned on this screen, so the button stays off even after the hour
    /// passes.
    /// </summary>
    private bool _skipUsed = false;

    protected override void Start()
    {
        if (SceneChangeDataHelper.GetObject(KeyResult) == null) // в случае только что построенной сцены в редакторе
        {
            ThemeGame themeGame = new ThemeGame(QuestionType.Overall);
            themeGame.AddInputCharsCount(6);
            GameResult gameResult = new GameResult(themeGame,
                    QuestionsContainer.GetLevels(QuestionType.Overall)[0],
                    LevelResultType.Loose,
                    new[] { "ВЕЛИКОБРИТАНИЯЯ", "ВЕЛОСИПЕДИСТ" });
            SceneChangeDataHelper.AddObject(KeyResult, gameResult);
        }

        base.Start();

        GetComponentInChildren<MindAnimContainer>().AnimSequence = AnimSequenceHelper.GetAnimSequence(AnimSequenceType.ResultLoose);

        // No comparison words are passed, so no letters are struck through.
        ApplyWords(_result.InputWords);

        if (_result.Game is ThemeGame)
        {
            _txtDescription.SetText("ResultLoose_description_theme");
            // Unlike the win and draw screens, shows the question number without subtracting one.
            _txtNumber.text = _result.Game.GetQuestionNumber().ToString();
            _buttonTextLine1.SetText("ResultLoose_unbroken");
            _buttonTextLine2.SetText("ResultLoose_play_again");
            AnimSequenceHelper.SetCurrentMoodType(AnimMoodType.Angry);
            // The countdown event rechecks the hour limit, so the button can turn back on while
            // the screen is open.
            _skipText.GetComponent<CountdownTimer>().CountDownEvent += UpdateSkipButtonState;
            UpdateSkipButtonState();
        }
        else
        {
            ExamGame examGame = (ExamGame)_result.Game;

            if (examGame.ErrorsCount == 1 && InventoryHelper.GetActiveUpgrades().Contains(UpgradesContainer.GetUpgrade(UpgradeType.CloverTattoo)))
            {
                _txtDescription.SetText("ResultLoose_description_exam_error");
                // Remaining time as mm:ss: 125000 ms gives 2 minutes and 125 % 60 = 5 seconds, so
                // "02:05".
                _txtNumber.text = string.Format(TimeFormat, examGame.TimeLeftMillis / (1000 * 60), examGame.TimeLeftMillis / 1000 % 60);
                _buttonTextLine1.SetText("ResultLoose_unbroken");
                _buttonTextLine2.SetText("ResultLoose_continue");
            }
            else
            {
                _txtDescription.SetText("ResultLoose_description_exam_fail");
                _txtNumber.text = string.Empty;
                _buttonTextLine1.SetText("ResultLoose_unbroken");
                _buttonTextLine2.SetText("ResultLoose_play_again");
                AnimSequenceHelper.SetCurrentMoodType(AnimMoodType.Angry);
            }

            // Exams never offer the video skip.
            _skipButton.gameObject.SetActive(false);
            _skipText.gameObject.SetActive(false);
            _skipButton.interactable = false;
        }

        CreateAndApplyGrowth();
    }

    private void CreateAndApplyGrowth()
    {
        int currentExp = ExpHelper.GetExp();
        int addedMoney = 0;
        int currentMoney = MoneyHelper.GetMoney();

        if (_result.Game is ThemeGame)
        {
            // Loses half of the typed characters, truncated toward zero: 7 characters give -3.5,
            // cast to -3. The deduction is saved before the growth record is built, and a negative
            // amount makes ApplyAddedMoney show the reduced balance without the flying-smile
            // animation.
            addedMoney = (int)-(_result.Game.GetInputCharsCount() * 0.5f);
            MoneyHelper.AddMoney(addedMoney);
        }

        var resultGrowth = new GameResultGrowth(0, 0, currentExp, addedMoney, currentMoney);

        ApplyAddedExp(resultGrowth);
        ApplyAddedMoney(resultGrowth);
    }

    private void UpdateSkipButtonState()
    {
        System.DateTime lastUsedTime = PrefsHelper.GetTime(SkipTimePref);
        System.DateTime nowTime = System.DateTime.UtcNow;
        // The skip opens once at least SkipBlockTimeTicks of UTC time have passed since the saved
        // time.
        bool timeElapsed = (nowTime.Ticks - lastUsedTime.Ticks) >= SkipBlockTimeTicks;

        if (timeElapsed)
        {
            _skipButton.interactable = !_skipUsed;
            _skipText.GetComponent<LocalizedText>().SetEnabled(true);
            _skipText.GetComponent<LocalizedText>().SetText("ResultLoose_skip");
        }
        else
        {
            _skipButton.interactable = false;
            _skipText.GetComponent<LocalizedText>().SetEnabled(false);
            // While blocked, the timer counts down from the saved time over the block length.
            _skipText.GetComponent<CountdownTimer>().Setup(lastUsedTime.Ticks, SkipBlockTimeTicks);
        }
    }

    /// <summary>
    /// Repeats Start's clover condition so the button goes where its label says: back into the
    /// theme game, on in the exam (or to a win result if that finished it), or to the level list.
    /// </summary>
    public void RestartOrExitOrContinue()
    {
        if (_result.Game is ThemeGame)
        {
            GetComponent<CommonScene>().OpenGameScene(_result.Game);
        }
        else if (((ExamGame)_result.Game).ErrorsCount == 1 &&
            InventoryHelper.GetActiveUpgrades().Contains(UpgradesContainer.GetUpgrade(UpgradeType.CloverTattoo)))
        {
            if (_result.Game.IsCompleted())
            {
                // A completed exam is shown as a win that reuses this result's question and typed
                // words.
                GetComponent<CommonScene>().OpenResultScene(new GameResult(_result.Game, _result.Question, LevelResultType.Win, _result.InputWords));
            }
            else
            {
                GetComponent<CommonScene>().OpenGameScene(_result.Game);
            }
        }
        else
        {
            GetComponent<CommonScene>().OpenLevelsScene();
        }
    }

    public void SkipLevelForVideo()
    {
        if (!_skipUsed)
        {
            // Only the confirming action is given a callback: it plays a video ad that calls
            // OnRewardedVideoFinished.
            GetComponentInParent<CommonScene>().OpenTwoButtonsDialog(
                "Dialog_watch_video_skip_title",
                "Dialog_watch_video_skip_body",
                () =>
                {
                    GetComponentInParent<CommonScene>().OpenVideoAd(OnRewardedVideoFinished);
                },
                null
            );
        }
    }

    public void OnRewardedVideoFinished()
    {
        Debug.Log("[LooseResultSceneController] onRewardedVideoFinished");

        // The level is marked completed and the time saved before UpdateSkipButtonState runs, so
        // the check sees the new time, disables the skip and starts the countdown.
        _result.Game.OnCurrentLevelCompleted();
        System.DateTime nowTime = System.DateTime.UtcNow;

        PrefsHelper.SetTime(SkipTimePref, nowTime);
        _skipUsed = true;

        _buttonTextLine2.SetText("ResultLoose_play_next");
        UpdateSkipButtonState();
    }
}
