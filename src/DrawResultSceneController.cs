/*
 * Result screen for a draw: reads the stored GameResult through the base class, shows the typed
 * words with wrong letters struck through, and grants no experience or money. For theme games Next
 * reopens the game scene, otherwise the level list.
 */
using UnityEngine;

public class DrawResultSceneController : ResultSceneController
{
    protected override void Start()
    {
        // Stores a sample result when none was passed in, so base.Start has something to read.
        if (SceneChangeDataHelper.GetObject(KeyResult) == null)
        {
            SceneChangeDataHelper.AddObject(KeyResult, new GameResult(new ThemeGame(QuestionType.Overall),
                    QuestionsContainer.GetLevels(QuestionType.Overall)[0],
                    LevelResultType.Draw,
                    new[] { "ВЕЛИКОБРИТАНИЯЯ", "ВЕЛОСИПЕДИСТ" }));
        }

        base.Start();

        GetComponentInChildren<MindAnimContainer>().AnimSequence = AnimSequenceHelper.GetAnimSequence(AnimSequenceType.ResultDraw);

        if (_result.Game is ThemeGame)
        {
            // Shows the question number minus one, as the win screen also does.
            _txtNumber.text = (_result.Game.GetQuestionNumber() - 1).ToString();
            _txtDescription.SetText("ResultDraw_description_theme");

            if (_result.Question.IsOneLine())
            {
                ApplyWords(_result.InputWords, TextHelper.GetText(_result.Question.Words).Split(Constants.WordSplitChars));
            }
            else
            {
                // For multi-line questions, the correct words are rotated by the shift
                // StringUtils.GetMinDiffShift computes, so ApplyWords compares each typed word
                // with the rotated word at the same index.
                string[] correctWords = TextHelper.GetText(_result.Question.Words).Split(Constants.WordSplitChars);
                int minDiffShift = StringUtils.GetMinDiffShift(_result.InputWords, correctWords);
                ApplyWords(_result.InputWords, CollectionUtils.ShiftArray(correctWords, minDiffShift));
            }
        }
        else
        {
            _txtDescription.SetText("ResultDraw_description_exam");
        }

        AnimSequenceHelper.SetCurrentMoodType(AnimMoodType.Neutral);

        CreateAndApplyGrowth();
    }

    private void CreateAndApplyGrowth()
    {
        int currentExp = ExpHelper.GetExp();
        int currentMoney = MoneyHelper.GetMoney();

        // Zero added experience and money send ApplyAddedExp into its branch that shows stored
        // values, and make ApplyAddedMoney simply show the current balance.
        var resultGrowth = new GameResultGrowth(0, 0, currentExp, 0, currentMoney);

        ApplyAddedExp(resultGrowth);
        ApplyAddedMoney(resultGrowth);
    }

    public void Next()
    {
        if (_result.Game is ThemeGame)
        {
            GetComponent<CommonScene>().OpenGameScene(_result.Game);
        }
        else
        {
            GetComponent<CommonScene>().OpenLevelsScene();
        }
    }
}
