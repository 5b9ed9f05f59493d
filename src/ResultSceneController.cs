/*
 * Base for the win, draw and loose result screens. Start must run first: it reads the GameResult
 * stored under KeyResult, clears the handed-over scene data and remembers the letter template.
 * Subclasses then call ApplyWords to lay out letters, and ApplyAddedExp and ApplyAddedMoney to
 * animate experience and money from the values before the result toward the new totals, with the
 * level-up dialog and progress bar driven from the experience counter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class ResultSceneController : MonoBehaviour
{
    /// <summary>
    /// Key under which the previous scene stores the GameResult; subclasses check it before
    /// base.Start to put in a sample result.
    /// </summary>
    public const string KeyResult = "RESULT";

    [SerializeField] protected Text _txtNumber;
    [SerializeField] protected LocalizedText _txtTitle;
    [SerializeField] protected LocalizedText _txtDescription;
    /// <summary>
    /// Hidden template cloned once per displayed letter; its clones are parented to the template's
    /// parent.
    /// </summary>
    [SerializeField] protected GameObject _letter;
    [SerializeField] protected ProgressBar _progressBar;
    [SerializeField] private CounterText _addedExpText;
    [SerializeField] private CounterText _bonusExpText;
    [SerializeField] private CounterText _currentExpText;
    [SerializeField] private CounterText _nextLevelExpText;
    [SerializeField] private CounterText _moneyText;
    /// <summary>
    /// Template for the flying smiles, hidden in Start and cloned by MoveSmile.
    /// </summary>
    [SerializeField] private GameObject _moveableObject;

    protected GameResult _result = null;
    private Vector3 _letterInitPosition;
    /// <summary>
    /// Filled by ApplyWords; ApplyAddedMoney reads it for theme games that add money, so ApplyWords
    /// must run before then.
    /// </summary>
    private List<GameObject> _letters = null;

    protected virtual void Start()
    {
        if (_moveableObject != null)
        {
            _moveableObject.SetActive(false);
        }

        _result = (GameResult)SceneChangeDataHelper.GetObject(KeyResult);
        SceneChangeDataHelper.OnSceneDataRead();

        _letterInitPosition = _letter.GetComponent<RectTransform>().position;
        _letter.SetActive(false);

        ApplySound();

        if (_result.Type == LevelResultType.Win)
        {
            GetComponent<CommonScene>().ShowHelp(HelpType.ResultScreen);
        }
    }

    private void ApplySound()
    {
        if (_result.Type == LevelResultType.Win)
        {
            SoundPlayer.Instance.PlaySound("sound_correctly", 0.03f);
        }
        else if (_result.Type == LevelResultType.Draw)
        {
            SoundPlayer.Instance.PlaySound("sound_draw", 0.03f);
        }
        else if (_result.Type == LevelResultType.Loose)
        {
            SoundPlayer.Instance.PlaySound("sound_game_over", 0.03f);
        }
    }

    protected void ApplyWords(string[] words, string[] wordsToCompare = null)
    {
        Rect letterRect = _letter.GetComponent<RectTransform>().rect;
        Rect parentRect = _letter.GetComponent<RectTransform>().parent.GetComponent<RectTransform>().rect;

        int wordsCount = words.Length;
        // Centres the rows vertically around the template: with 2 words and letter height 1, the
        // first row sits 0.5 above the start position and the second 0.5 below.
        float lettersInitY = _letterInitPosition.y + letterRect.height * (wordsCount - 1) / 2;
        float yShift = lettersInitY;

        _letters = new List<GameObject>();

        for (int i = 0; i < words.Length; i++)
        {
            string word = words[i];
            // When given, wordsToCompare needs at least as many words as words, and each at least
            // as many letters, or the indexing throws.
            string wordToCompare = wordsToCompare != null ? wordsToCompare[i] : null;
            // Words of 12 letters or more are drawn at 0.8 scale.
            float scale = word.Length < 12 ? 1f : 0.8f;
            // Left offset that centres the row of scaled letters in the parent's width.
            float xShift = ((parentRect.width - letterRect.width * word.Length * scale) / 2);

            for (int j = 0; j < word.Length; j++)
            {
                char c = word[j];
                GameObject letter = Instantiate(_letter);
                letter.GetComponent<ResultLetter>().SetLetter(c.ToString());
                // Strikes only letters that differ from the comparison word at the same position.
                letter.GetComponent<ResultLetter>().SetStriked(wordToCompare != null && !wordToCompare[j].Equals(word[j]));
                letter.GetComponent<RectTransform>().transform.SetParent(_letter.GetComponent<RectTransform>().transform.parent);
                letter.GetComponent<RectTransform>().position = new Vector3(xShift + parentRect.x, yShift, _letterInitPosition.z);
                letter.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
                letter.SetActive(true);
                _letters.Add(letter);

                xShift += letterRect.width * scale;
            }

            yShift -= letterRect.height;
        }
    }

    protected void ApplyAddedExp(GameResultGrowth resultGrowth)
    {
        // With experience gained, the counters start at their before values and are then given
        // their targets with true as the second argument: added and bonus go to 0 while the
        // current value goes to the new total.
        if (resultGrowth.AddedExp > 0)
        {
            _addedExpText.SetRealValue(resultGrowth.AddedExp);

            if (resultGrowth.BonusExp > 0)
            {
                _bonusExpText.SetRealValue(resultGrowth.BonusExp);
            }
            else
            {
                _bonusExpText.gameObject.SetActive(false);
            }

            _currentExpText.SetRealValue(resultGrowth.ExpBeforeAdding);

            MindLevel nextLevel = MindLevelHelper.GetNextLevel(resultGrowth.ExpBeforeAdding);

            if (nextLevel != null)
            {
                _nextLevelExpText.Prefix = "/";
                _nextLevelExpText.SetRealValue(nextLevel.Exp, false);
            }
            else
            {
                _nextLevelExpText.gameObject.SetActive(false);
            }

            _progressBar.SetProgress(MindLevelHelper.GetProgress(resultGrowth.ExpBeforeAdding));

            MindLevel currentLevel = MindLevelHelper.GetCurrentLevel(resultGrowth.ExpBeforeAdding);

            GetComponentInChildren<MindAnimContainer>().SetCurrentAnimLevel(currentLevel);

            _addedExpText.SetRealValue(0, true);
            _bonusExpText.SetRealValue(0, true);

            nextLevel = MindLevelHelper.GetNextLevel(resultGrowth.ExpBeforeAdding);
            int currentExp = resultGrowth.ExpBeforeAdding + resultGrowth.AddedExp + resultGrowth.BonusExp;

            // Handlers are set before the final SetRealValue so every change of the counted value
            // reaches them.
            _currentExpText.CompleteHandler = OnAddedValueApplied;
            // Keeps currentLevel and nextLevel in the closure and updates them as thresholds are
            // crossed, so several level-ups in one result each raise the dialog.
            _currentExpText.ChangeHandler = (value) =>
            {
                if (nextLevel != null && value >= nextLevel.Exp)
                {
                    MindLevel oldLevel = currentLevel;
                    currentLevel = MindLevelHelper.GetCurrentLevel(value);
                    nextLevel = MindLevelHelper.GetNextLevel(value);
                    GetComponentInChildren<MindAnimContainer>().SetCurrentAnimLevel(currentLevel);
                    GetComponent<CommonScene>().OpenNewLevelDialog(oldLevel, currentLevel);

                    if (nextLevel != null)
                    {
                        _nextLevelExpText.SetRealValue(nextLevel.Exp);
                    }
                    else
                    {
                        _nextLevelExpText.gameObject.SetActive(false);
                    }
                }

                if (nextLevel != null)
                {
                    // Progress within the level: level at 1000, next at 3000 and value 2000 gives
                    // 0.5.
                    _progressBar.SetProgress((float)(value - currentLevel.Exp) / (nextLevel.Exp - currentLevel.Exp));
                }
                else
                {
                    // At the top level, progress is the value over the level's own threshold.
                    _progressBar.SetProgress(((float)value) / (currentLevel.Exp));
                }
            };
            _currentExpText.SetRealValue(currentExp, true);

            SoundPlayer.Instance.PlaySound("sound_count", 0.1f);
        }
        else
        {
            // With no experience gained, the stored values are shown directly, with no counting or
            // level-up check.
            _addedExpText.gameObject.SetActive(false);
            _bonusExpText.gameObject.SetActive(false);
            _currentExpText.SetRealValue(ExpHelper.GetExp());

            MindLevel nextLevel = MindLevelHelper.GetNextLevel();

            if (nextLevel != null)
            {
                _nextLevelExpText.Prefix = "/";
                _nextLevelExpText.SetRealValue(nextLevel.Exp);
            }
            else
            {
                _nextLevelExpText.gameObject.SetActive(false);
            }

            _progressBar.SetProgress(MindLevelHelper.GetProgress());

            GetComponentInChildren<MindAnimContainer>().SetCurrentAnimLevel(MindLevelHelper.GetCurrentLevel());
        }
    }

    protected void ApplyAddedMoney(GameResultGrowth resultGrowth)
    {
        // Starts the counter from the balance before the change.
        _moneyText.SetRealValue(resultGrowth.MoneyBeforeAdding);

        if (resultGrowth.AddedMoney > 0 && _result.Game is ThemeGame)
        {
            for (int i = 0; i < _letters.Count; i++)
            {
                // For theme games, one smile flies from each displayed letter.
                MoveSmile(_letters[i].GetComponent<RectTransform>().position, i, _letters.Count);
            }
        }
        else if (resultGrowth.AddedMoney > 0 && _result.Game is ExamGame)
        {
            // For exams, at most 20 smiles, spread from x = -2.75 over a 7.2-unit span.
            int smilesCount = Mathf.Min(resultGrowth.AddedMoney, 20);

            for (int i = 0; i < smilesCount; i++)
            {
                MoveSmile(new Vector3(-2.75f + 7.2f / smilesCount * i, -3f), i, 20);
            }
        }
        else
        {
            // Zero or negative amounts go straight to the stored balance.
            _moneyText.SetRealValue(MoneyHelper.GetMoney(), true);
        }
    }

    private void MoveSmile(Vector3 initPosition, int number, int count)
    {
        // The first Move stays in place for number × 0.05 s, so the smiles set off one after
        // another; the second flies to just left of the money counter in 1 s.
        GameObject go = Instantiate(_moveableObject, _moveableObject.GetComponent<RectTransform>().transform.parent);
        Vector3 destPosition = _moneyText.GetComponent<RectTransform>().position;

        go.GetComponent<MoveableObject>()
            .SetSprite(Resources.Load<Sprite>("ui/result_smiles/smile_funny"))
            .Move(initPosition, initPosition, number * 0.05f, () =>
            {
                go.GetComponent<MoveableObject>()
                    .Move(initPosition, new Vector3(destPosition.x - 0.9f, destPosition.y, destPosition.z), 1f, () =>
                    {
                        // Each arriving smile adds one to the counter; the one numbered count - 1
                        // sets the stored balance, so the display ends on the real total.
                        _moneyText.SetRealValue(number < count - 1 ? _moneyText.GetRealValue() + 1 : MoneyHelper.GetMoney(), true);
                        go.SetActive(false);
                        Destroy(go);

                    })
                    .Scale(0.05f, 0.5f, 0.5f, () =>
                    {
                        go.GetComponent<MoveableObject>().Scale(0.5f, 0.25f, 0.5f);
                    });
            })
            .Scale(0.00f, 0.0f, 0.0f);
        go.SetActive(true);
    }

    private void OnAddedValueApplied()
    {
        _bonusExpText.gameObject.SetActive(false);
        _addedExpText.gameObject.SetActive(false);
    }
}
