/*
 * Provides the shared level scene behind the game modes. Start takes the game object left by the
 * previous scene, splits the current question's words, and wires up the image, answer,
 * random-letter and hint controllers. When the inventory is shown, it waits until every dialog
 * closes before applying upgrades and starting. Players move letters between the random pool and
 * the answer slots through a two-way binding map. Subclasses react to the start through
 * OnGameStarted.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

public abstract class GameSceneController : MonoBehaviour, IGameController
{

	public const string KeyGame = "GAME";

	[SerializeField]
	private Sprite _imageContainerRound;
	[SerializeField]
	private Sprite _imageContainerRect;
	[SerializeField]
	private Sprite _imageContainerTriangle;
	[SerializeField]
	private Image _imgQuestion;
	[SerializeField]
	private Image _imgQuestionShape;
	
	[SerializeField]
	private GameObject _answerLetter;
	[SerializeField]
	private GameObject _randomLetter1;
	[SerializeField]
	private GameObject _randomLetter2;
	
	[SerializeField]
	private GameHintItem _randomLetterItem;
	[SerializeField]
	private GameHintItem _firstAndLastItem;
	[SerializeField]
	private GameHintItem _removeRedundantItem;

	/// <summary>
	/// Maps each filled answer slot to the random letter that fills it. A slot or a random letter
	/// appears at most once, which the add path enforces by throwing on reuse.
	/// </summary>
	private Dictionary<AnswerLetter, RandomLetter> _boundedLetters;

	protected IGame _game;
	protected Question _question;
	protected ReadOnlyCollection<string> _localizedWords;

	protected QuestionImageController _questionImageController;

	protected AnswerLettersController _answerLettersController;
	protected RandomLettersController _randomLettersController;
	protected HintController _hintController;

	protected bool upgradesApplied = false;


	/// <summary>
	/// Returns a copy, so callers cannot change the binding map.
	/// </summary>
	public Dictionary<AnswerLetter, RandomLetter> BoundedLetters
	{
		get
		{
			return new Dictionary<AnswerLetter, RandomLetter>(_boundedLetters);
		}
	}

	private void OnDestroy()
	{
		_questionImageController.Destroy();
	}

	protected void Start()
	{
		// The game object is read before the scene data is released.
		_game = (IGame)SceneChangeDataHelper.GetObject(KeyGame);
		SceneChangeDataHelper.OnSceneDataRead();


		_question = _game.GetCurrentLevel();
		_localizedWords = TextHelper.GetText(_question.Words).Split(Constants.WordSplitChars).ToList().AsReadOnly();

		_game.OnCurrentLevelStarted();

		_boundedLetters = new Dictionary<AnswerLetter, RandomLetter>();

		GetComponentInChildren<QuestionTypeImage>().SetType(_question.Type);
		_questionImageController = new QuestionImageController(_imageContainerRound, _imageContainerRect, _imageContainerTriangle, _imgQuestion, _imgQuestionShape, _question);
		_answerLettersController = new AnswerLettersController(_localizedWords, _answerLetter, OnAnswerLetterClicked);
		_randomLettersController = new RandomLettersController(_localizedWords, _randomLetter1, _randomLetter2, OnRandomLetterClicked);
		_hintController = new HintController(_randomLetterItem, _firstAndLastItem, _removeRedundantItem, _game, _localizedWords, _randomLettersController, _answerLettersController, this);

		GetComponentInChildren<MindAnimContainer>().AnimSequence = AnimSequenceHelper.GetAnimSequence(AnimSequenceType.Game);

		// The handler waits until the count of open dialogs drops to 0. ApplyUpgrades guards
		// itself with a flag because this handler can fire again.
		if (_game.ShowInventory())
		{
			GetComponent<CommonScene>().OpenInventory();
			GetComponent<CommonScene>().DialogContainer.AddActiveDialogsCountChangeHandler((int count) =>
			{
				if (count == 0)
				{
					ApplyUpgrades();
					OnGameStarted();
				}
			});
		}
		else
		{
			ApplyUpgrades();
			OnGameStarted();
		}
	}



	protected virtual void OnGameStarted()
	{
	}

	/// <summary>
	/// Sums the hint bonuses from the active upgrades. For example, BlueGlasses together with
	/// OcularVisor gives 6 removed redundant letters and 2 revealed letters. The hint state is
	/// refreshed after both hints are applied.
	/// </summary>
	private void ApplyUpgrades()
	{
		if (upgradesApplied)
		{
			return;
		}
		upgradesApplied = true;

		int staticIndexLetterHintCount = 0;
		int removeRedundantHintCount = 0;

		var activeUpgrades = InventoryHelper.GetActiveUpgrades();
		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.BlueGlasses)))
		{
			removeRedundantHintCount += 1;
		}
		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.BlackGlasses)))
		{
			removeRedundantHintCount += 2;
		}
		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.ThreeDGlasses)))
		{
			removeRedundantHintCount += 3;
		}
		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.StylishGlasses)))
		{
			removeRedundantHintCount += 2;
		}

		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.RedOcular)))
		{
			staticIndexLetterHintCount += 1;
		}
		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.BlueOcular))) {
			removeRedundantHintCount += 4;
		}
		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.DoubleOcular))) {
			removeRedundantHintCount += 5;
		}

		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.SimpleVisor)))
		{
			staticIndexLetterHintCount += 2;
		}
		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.OcularVisor)))
		{
			staticIndexLetterHintCount += 2;
			removeRedundantHintCount += 5;
		}

		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.LikeTattoo)))
		{
			removeRedundantHintCount += 1;
		}
		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.LampTattoo)))
		{
			removeRedundantHintCount += 1;
		}
		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.DragonTattoo)))
		{
			removeRedundantHintCount += 2;
		}
		if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.AtomTattoo)))
		{
			staticIndexLetterHintCount += 1;
		}

		_hintController.OpenStaticIndexLetters(staticIndexLetterHintCount);
		_hintController.HideRedundantLetters(removeRedundantHintCount);

		_hintController.UpdateHintsState();
	}

	/// <summary>
	/// Picks the first slot in layout order that is active and unbound. Space slots are inactive,
	/// so they are skipped; null means the answer is full.
	/// </summary>
	protected AnswerLetter GetNextAnswerLetter()
	{
		return _answerLettersController.Letters.FirstOrDefault(answerLetter =>
		{
			return !_boundedLetters.ContainsKey(answerLetter) && answerLetter.gameObject.activeSelf;
		});
	}

	#region Answer letters actions

	private void OnAnswerLetterClicked(GameObject gameObject)
	{
		AnswerLetter answerLetter = gameObject.GetComponent<AnswerLetter>();
		
		// Clicking a filled, unblocked slot sends its letter back to the pool. Empty or blocked
		// slots do nothing.
		if (_boundedLetters.ContainsKey(answerLetter) && !answerLetter.Blocked)
		{
			RemoveAnswerLetter(answerLetter);
			SoundPlayer.Instance.PlaySound("sound_clean", 0.1f);
		}
	}

	/// <summary>
	/// Throws if the slot is unbound, so callers must check the binding first.
	/// </summary>
	public void RemoveAnswerLetter(AnswerLetter answerLetter)
	{

		if (_boundedLetters.ContainsKey(answerLetter))
		{
			_boundedLetters[answerLetter].RemoveLetterFromAnswer(answerLetter);

			_boundedLetters.Remove(answerLetter);
		}
		else
		{
			throw new System.SystemException("Answer letter not bounded!");
		}
	}

	#endregion

	#region Random letters actions
	private void OnRandomLetterClicked(GameObject gameObject)
	{
		RandomLetter randomLetter = gameObject.GetComponent<RandomLetter>();

		// A random letter that is already used or blocked is ignored. A click with no free slot
		// left is also ignored.
		if (!_boundedLetters.ContainsValue(randomLetter) && !randomLetter.Blocked)
		{
			AnswerLetter answerLetter = GetNextAnswerLetter();
			if (answerLetter != null)
			{
				AddAnswerLetter(answerLetter, randomLetter);
				SoundPlayer.Instance.PlaySound("sound_put", 0.1f);
			}
		}
	}

	/// <summary>
	/// The random letter is sent to the position of the slot's text and then recorded in the map.
	/// Reusing either side throws.
	/// </summary>
	public void AddAnswerLetter(AnswerLetter answerLetter, RandomLetter randomLetter)
	{
		if (!_boundedLetters.ContainsKey(answerLetter) && !_boundedLetters.ContainsValue(randomLetter))
		{
			Vector3 position = answerLetter.Text.GetComponent<RectTransform>().position;

			randomLetter.AddLetterToAnswer(position.x, position.y, answerLetter);

			_boundedLetters.Add(answerLetter, randomLetter);
		}
		else
		{
			throw new System.SystemException("Answer letter or random letter already bounded!");
		}
	}
	#endregion



	#region Hints
	public void OnRandomLetterHintClicked()
	{
		// Each hint button checks the stock of its hint first and shows a toast when none is left.
		if (InventoryHelper.GetActiveHintCount(HintType.RandomLetter) > 0)
		{
			_hintController.TryUseHint(HintType.RandomLetter);
		}
		else
		{
			GetComponent<CommonScene>().ShowToast("Toast_game_no_hints");
		}
	}

	public void OnFirstAndLastHintClicked()
	{
		if (InventoryHelper.GetActiveHintCount(HintType.FirstAndLast) > 0)
		{
			_hintController.TryUseHint(HintType.FirstAndLast);
		}
		else
		{
			GetComponent<CommonScene>().ShowToast("Toast_game_no_hints");
		}
	}

	public void OnRemoveRedundantHintClicked()
	{
		if (InventoryHelper.GetActiveHintCount(HintType.RemoveRedundant) > 0)
		{
			_hintController.TryUseHint(HintType.RemoveRedundant);
		}
		else
		{
			GetComponent<CommonScene>().ShowToast("Toast_game_no_hints");
		}

	}
	#endregion
}
