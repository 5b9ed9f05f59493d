/*
 * Runs a ten-question exam. Each question is drawn by picking a random QuestionType, retrying
 * until that type has questions, then taking a random question of it. Completing a question
 * increments a HashedInt counter and draws the next; after ten, the current level becomes null and
 * IsCompleted reports true. Input character counts add up across the whole exam, and hint counts
 * come from the shared inventory.
 */
using System.Linq;
using UnityEngine;
public class ExamGame : IGame {
    private const int QuestionsCount = 10;
    private readonly HashedInt _completedCount;
    private int _completedCharsCount;
    private Question _currentQuestion;
    private bool _inventoryShown;
    private int _errorsCount;
    /// <summary>
    /// Holds -1 until set from outside; this class only stores and returns it.
    /// </summary>
    private int _timeLeftMillis = -1;
    public ExamGame() {
        _completedCount = new HashedInt();
        ChooseNextLevel();
    }
    public int TimeLeftMillis { get {
        return _timeLeftMillis;
    }
        set { _timeLeftMillis = value; }
    }
    public int ErrorsCount
    {
        get {
            return _errorsCount;
        }
        set { _errorsCount = value; }
    }
    bool IGame.IsCompleted()
    {
        // True once exactly ten questions have been completed.
        return _completedCount.Value == QuestionsCount;
    }
    /// <summary>
    /// Returns true only on the first call for this game instance, so the inventory is offered once
    /// per exam.
    /// </summary>
    public bool ShowInventory()
    {
        if (!_inventoryShown)
        {
            _inventoryShown = true;
            return true;
        }
        return false;
    }
    private void ChooseNextLevel()
    {
        if (_completedCount.Value < QuestionsCount)
        {
            var types = (QuestionType[]) System.Enum.GetValues(typeof(QuestionType));
            System.Collections.ObjectModel.ReadOnlyCollection<Question> questions;
            // Repeats until a randomly chosen type has at least one question.
            do {
                // Random.Range with int arguments excludes the upper bound, so the index stays
                // inside the array.
                var questionType = types[UnityEngine.Random.Range(0, types.Count())];
                questions = QuestionsContainer.GetLevels(questionType);
            } while (questions.Count == 0);
            _currentQuestion = questions[UnityEngine.Random.Range(0, questions.Count)];
        }
        else
        {
            _currentQuestion = null;
        }
    }
    Question IGame.GetCurrentLevel()
    {
        return _currentQuestion;
    }
    public void OnCurrentLevelStarted()
    {
        //nothing to do
    }
    public void OnCurrentLevelCompleted()
    {
        _completedCount.Value++;
        ChooseNextLevel();
    }
    public void AddInputCharsCount(int localizedCharsCount)
    {
        _completedCharsCount += localizedCharsCount;
    }
    public int GetQuestionNumber()
    {
        return _completedCount.Value + 1;
    }
    public int GetQuestionsCount()
    {
        return QuestionsCount;
    }
    public int GetInputCharsCount()
    {
        return _completedCharsCount;
    }
    public void OnHintUsed(HintType hintType) {

    }
    public int GetHintCount(HintType hintType) {
        return InventoryHelper.GetActiveHintCount(hintType);
    }
}
