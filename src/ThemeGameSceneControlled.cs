/*
 * Runs the theme game screen: it shows the question number, grades a filled answer as a win, draw
 * or loss, and offers a video-for-word reward on a one-hour cooldown stored in prefs. After a
 * watched video, every unblocked slot is opened through the hint controller and the cooldown
 * restarts. A CountdownTimer event recomputes the button state as the wait runs out.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ThemeGameSceneControlled : GameSceneController
{
    private const string OpenWordTimerPref = "open_word_time";
    private const long OpenWordBlockTimeTicks = Constants.TicksPerHour;

    [SerializeField]
    private Text _levelNumber;

    [SerializeField]
    private Button _openWordButton;

    [SerializeField]
    private GameObject _openWordText;

    protected new void Start()
    {
        // A default Country ThemeGame is stored when none was handed over, before base.Start runs.
        if (SceneChangeDataHelper.GetObject(KeyGame) == null)
        {
            SceneChangeDataHelper.AddObject(KeyGame, new ThemeGame(QuestionType.Country));
        }

        base.Start();

        _levelNumber.text = _game.GetQuestionNumber().ToString();

        _openWordText.GetComponent<CountdownTimer>().CountDownEvent += UpdateWatchVideoState;
        UpdateWatchVideoState();
    }

    protected override void OnGameStarted()
    {
        base.OnGameStarted();
        GetComponent<CommonScene>().ShowHelp(HelpType.GameScreen);
    }

    public void CheckAnswerAndOpenResultMenu()
    {
        // Grades only when no slot is left to fill.
        if (GetNextAnswerLetter() == null)
        {
            int diffCount = _answerLettersController.GetInputWords().ToArray().GetDiffCount(_localizedWords.ToArray(), !_question.IsOneLine());
            Debug.Log("[GMC] ThemeGameSceneControlled diff: " + diffCount);

            // Diff 0 is a win and 1 or 2 a draw, both marking the level completed; 3 or more is a
            // loss. For example, a diff of 2 gives Draw. The input character count is added in
            // every case.
            LevelResultType type;
            if (diffCount == 0)
            {
                _game.OnCurrentLevelCompleted();
                _game.AddInputCharsCount(_answerLettersController.Letters.Count);

                type = LevelResultType.Win;
            }
            else if (diffCount < 3)
            {
                _game.OnCurrentLevelCompleted();
                _game.AddInputCharsCount(_answerLettersController.Letters.Count);
                type = LevelResultType.Draw;
            }
            else
            {
                _game.AddInputCharsCount(_answerLettersController.Letters.Count);
                type = LevelResultType.Loose;
            }

            GetComponent<CommonScene>().OpenResultScene(new GameResult(_game, _question, type, _answerLettersController.GetInputWords().ToArray()));
        }
    }

    public void WatchVideoToOpenWord()
    {
        // The ad opens only after the player confirms, and the reward runs as its completion
        // callback.
        GetComponentInParent<CommonScene>().OpenTwoButtonsDialog("Dialog_watch_video_open_word_title", "Dialog_watch_video_open_word_body", () =>
        {
            GetComponentInParent<CommonScene>().OpenVideoAd(OnVideoFinished);
        }, null);
    }

    public void ShareScreenshot()
    {
        GetComponentInParent<CommonScene>().OpenTwoButtonsDialog("ShareMessage_dialog_title", "ShareMessage_dialog_body", () =>
        {
            GetComponent<CommonScene>().ShareScreenshot(_question);
        }, null);
    }

    private void UpdateWatchVideoState()
    {
        long openWordTime = PrefsHelper.GetTime(OpenWordTimerPref).Ticks;
        // Enables the button once at least an hour has passed since the stored time; otherwise the
        // timer counts down the rest and the button stays off, e.g. 20 minutes after a reward, 40
        // remain.
        if (OpenWordBlockTimeTicks <= DateTime.UtcNow.Ticks - openWordTime)
        {
            _openWordText.GetComponent<Text>().text = string.Empty;
            _openWordButton.interactable = true;
        }
        else
        {
            _openWordText.GetComponent<CountdownTimer>().Setup(openWordTime, OpenWordBlockTimeTicks);
            _openWordButton.interactable = false;
        }
    }

    private void OnVideoFinished()
    {
        // Letters open before the time is saved; the refresh then disables the button for the next
        // hour.
        _hintController.OpenAllLetters();

        PrefsHelper.SetTime(OpenWordTimerPref, DateTime.UtcNow);
        UpdateWatchVideoState();
    }
}
