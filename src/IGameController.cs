using System.Collections.Generic;

/// <summary>
/// Game screen as the hint controller sees it: which answer slot holds which picked letter.
/// </summary>
public interface IGameController
{
	Dictionary<AnswerLetter, RandomLetter> BoundedLetters { get; }

	void AddAnswerLetter(AnswerLetter answerLetter, RandomLetter randomLetter);

	void RemoveAnswerLetter(AnswerLetter answerLetter);
}
