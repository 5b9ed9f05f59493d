/*
 * Plays one QuestionType's questions in order, starting from a HashedInt level index that
 * PrefHashedValContainer returns for the type's preference key. Completing a level advances that
 * index, and the game counts as completed once the index reaches the number of questions.
 */
using UnityEngine;
public class ThemeGame : IGame
{
    private readonly QuestionType _questionType;
    private readonly System.Collections.ObjectModel.ReadOnlyCollection<Question> _levels;
    private HashedInt _currentLevel;
    private bool _inventoryShown;
    private int _completedCharsCount;
    public ThemeGame(QuestionType questionType)
    {
        _questionType = questionType;
        _levels = QuestionsContainer.GetLevels(questionType);
        _currentLevel = PrefHashedValContainer.GetInt(StaticQuestionTypeData.GetPrefKey(_questionType));
    }
    bool IGame.IsCompleted()
    {
        return _currentLevel.Value >= _levels.Count;
    }
    public bool ShowInventory() {
        if (!_inventoryShown) {
            _inventoryShown = true;
            return true;
        }
        return false;
    }
    Question IGame.GetCurrentLevel()
    {
        // Indexes the list directly, so it must not be called once IsCompleted is true.
        return _levels[_currentLevel.Value];
    }
    public void OnCurrentLevelStarted()
    {
        // The character count is reset at the start of each level.
        _completedCharsCount = 0;
    }
    public void OnCurrentLevelCompleted()
    {
        _currentLevel.Value++;
    }
    public void AddInputCharsCount(int localizedCharsCount)
    {
        // Unlike ExamGame, the count is replaced rather than added to, so it holds only the latest
        // value reported for the current level.
        _completedCharsCount = localizedCharsCount;
    }
    public int GetQuestionNumber()
    {
        return _currentLevel.Value + 1;
    }
    public int GetQuestionsCount()
    {
        return _levels.Count;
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
