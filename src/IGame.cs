/// <summary>
/// A run of questions played in the game scenes: a theme's levels or the exam.
/// </summary>
public interface IGame
{
	bool IsCompleted();

	bool ShowInventory();

	Question GetCurrentLevel();

	void OnCurrentLevelStarted();

	void OnCurrentLevelCompleted();

	void AddInputCharsCount(int localizedCharsCount);

	int GetQuestionNumber();

	int GetInputCharsCount();

	void OnHintUsed(HintType hintType);

	int GetHintCount(HintType hintType);
}
