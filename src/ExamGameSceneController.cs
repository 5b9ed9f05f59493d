/*
 * Runs the timed exam mode on top of the shared game scene. Start makes sure an exam game exists
 * before the base scene reads it. OnGameStarted gives the exam its time budget only once, and
 * later levels carry over the remaining time. Update counts the time down each frame, refreshes
 * the timer text once per second, and ends the exam with a draw when the time reaches zero.
 * CheckAnswerAndRedirectIfNeeded judges a fully filled answer and moves on to the next level or to
 * the result scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ExamGameSceneController : GameSceneController
{
	private const string TimeFormat = "{0:00}:{1:00}";

	[SerializeField]
	private Text _txtTimer;
	private bool _started;
	private ExamGame _examGame;

	private bool _soundStarted;

	/// <summary>
	/// In the default unchecked context, int.MinValue minus 1000 wraps to a large positive value,
	/// so the timer text is drawn on the first frame.
	/// </summary>
	private int _prevTxtUpdateTimer = int.MinValue;

	protected new void Start()
	{
		// This must run before base.Start, because base.Start casts the stored object to IGame and
		// builds the level from it.
		if (SceneChangeDataHelper.GetObject(KeyGame) == null)
		{
			SceneChangeDataHelper.AddObject(KeyGame, new ExamGame());
		}

		base.Start();

		_examGame = (ExamGame)_game;

		// Reaching a question number above 1 means the previous answer was accepted, so the scene
		// opens with the win animation.
		if (_game.GetQuestionNumber() > 1)
		{
			StartCoroutine(CelebrateAndDefaultAnim());
		}
	}


	protected override void OnGameStarted()
	{
		base.OnGameStarted();
		// A negative time means no budget has been set yet. For example, the base of 300000 ms
		// plus both upgrades (150000 and 60000) gives 510000 ms, which shows as 08:30.
		if (((ExamGame)_game).TimeLeftMillis < 0)
		{
			int examTimeMillis = 300000;

			List<Upgrade> activeUpgrades = InventoryHelper.GetActiveUpgrades();
			if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.SimCard)))
			{
				examTimeMillis += 150000;
			}

			if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.YinYangTattoo)))
			{
				examTimeMillis += 60000;
			}

			((ExamGame)_game).TimeLeftMillis = examTimeMillis;
		}

		_started = true;
	}

	private void Update()
	{
		if (_started)
		{
			// The time is clamped at 0 so the zero check below can match exactly.
			_examGame.TimeLeftMillis = System.Math.Max((int)(_examGame.TimeLeftMillis - Time.deltaTime * 1000), 0);
			// The text is redrawn only after at least 1000 ms have passed since the last redraw.
			// For example, after it shows 300000 it next updates at or below 299000, which shows
			// as 04:59.
			if (_prevTxtUpdateTimer - 1000 >= _examGame.TimeLeftMillis) {
				_txtTimer.text = string.Format(
					TimeFormat,
					_examGame.TimeLeftMillis / 60000,
					(_examGame.TimeLeftMillis / 1000) % 60
				);
				_prevTxtUpdateTimer = _examGame.TimeLeftMillis;
			}
			if (_examGame.TimeLeftMillis < 10000)
			{
				SoundPlayer.Instance.PlaySound("sound_timer", 0.05f, true);
			}
			if (_examGame.TimeLeftMillis == 0)
			{
				GetComponent<CommonScene>().OpenResultScene(new GameResult(_game, _question, LevelResultType.Draw, _answerLettersController.GetInputWords().ToArray()));
			}
		}
	}

	/// <summary>
	/// The answer is judged only when no empty active slot remains. A difference of up to 2
	/// characters still counts as a pass.
	/// </summary>
	public void CheckAnswerAndRedirectIfNeeded()
	{
		AnswerLetter nextAnswerLetter = GetNextAnswerLetter();
		if (nextAnswerLetter == null)
		{
			int diffCount = StringUtils.GetDiffCount(_answerLettersController.GetInputWords().ToArray(), _localizedWords.ToArray(), !_question.IsOneLine());
			Debug.Log("[GMC] ThemeGameSceneControlled diff: " + diffCount);
			if (diffCount < 3)
			{
				_game.OnCurrentLevelCompleted();
				// The full letter count is credited only for an exact answer; an answer with small
				// differences adds 0.
				_game.AddInputCharsCount(diffCount == 0 ? _answerLettersController.Letters.Count : 0);
				if (_game.IsCompleted())
				{
					GetComponent<CommonScene>().OpenResultScene(new GameResult(_game, _question, LevelResultType.Win, _answerLettersController.GetInputWords().ToArray()));
				}
				else
				{
					GetComponent<CommonScene>().OpenGameScene(_game);
				}
			}
			else
			{
				((ExamGame)_game).ErrorsCount++;
				_game.OnCurrentLevelCompleted();
				GetComponent<CommonScene>().OpenResultScene(new GameResult(_game, _question, LevelResultType.Loose, _answerLettersController.GetInputWords().ToArray()));
			}
		}
	}

	/// <summary>
	/// Plays the win animation for 1.6 seconds, then switches back to the normal game animation.
	/// </summary>
	private IEnumerator<WaitForSeconds> CelebrateAndDefaultAnim()
	{
		SoundPlayer.Instance.PlaySound("sound_exam_correctly", 0.05f);

		GetComponentInChildren<MindAnimContainer>().AnimSequence = AnimSequenceHelper.GetAnimSequence(AnimSequenceType.ResultWin);
		yield return new WaitForSeconds(1.6f);
		GetComponentInChildren<MindAnimContainer>().AnimSequence = AnimSequenceHelper.GetAnimSequence(AnimSequenceType.Game);
	}
}
