/*
 * Builds the grid of answer slots for a question's words and reads the player's current answer
 * back out of it. The constructor clones a hidden template letter once per character and lays the
 * clones out in centred rows, one row per word. The clones are stored in one flat list in
 * word-then-character order. GetInputWords depends on that order and slices the list back into
 * words using the lengths of the localized words.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One answer slot: the character it expects and the character currently shown. The letter '\0'
/// marks an empty slot, and ' ' marks a hidden gap inside a word.
/// </summary>
public class AnswerLetter : MonoBehaviour
{
	[SerializeField]
	private Text _text;
	[SerializeField]
	private Image _underscore;

	private char _reqLetter;
	private char _letter;
	private bool _blocked;
	
	public Text Text
	{
		get
		{
			return _text;
		}
	}

	public char ReqLetter
	{
		get
		{
			return _reqLetter;
		}
		set
		{
			_reqLetter = value;
		}
	}

	public char Letter
	{
		get
		{
			return _letter;
		}
		// Setting the letter also refreshes the visible text, so the shown glyph always matches
		// Letter.
		set
		{
			_letter = value;
			_text.text = _letter.ToString();
		}
	}

	public bool Blocked
	{
		get { return _blocked; }
		set { _blocked = value; }
	}
}

public class AnswerLettersController
{
	public delegate void OnAnswerLetterClicked(GameObject answerLetter);


	private readonly ReadOnlyCollection<AnswerLetter> _letters;
	private readonly ReadOnlyCollection<string> _localizedWords;

	/// <summary>
	/// The template is only used as a model and stays hidden. Its parent panel is the container for
	/// every clone, and its position is the vertical centre of the row block.
	/// </summary>
	public AnswerLettersController(ReadOnlyCollection<string> localizedWords, GameObject answerLetter, OnAnswerLetterClicked clickedDelegate)
	{
		_localizedWords = localizedWords;

		Vector3 firstAnswerLetterPosition = answerLetter.GetComponent<RectTransform>().position;
		answerLetter.SetActive(false);

		List<AnswerLetter> letters = new List<AnswerLetter>();

		var rectanglePanel = answerLetter.GetComponent<RectTransform>().parent.GetComponent<RectTransform>().rect;
		var rectangleLetter = answerLetter.GetComponent<RectTransform>().rect;

		float rowsCount = _localizedWords.Count;
		// The block of rows is centred on the template's y. For example, with 3 words, a letter
		// height of 50 and a template y of 400, the first row is at 450 and the next rows are at
		// 400 and 350.
		float row = firstAnswerLetterPosition.y + rectangleLetter.height * (rowsCount - 1) / 2;

		foreach (var localizedWord in _localizedWords)
		{
			//Font size for word
			float letterScale = localizedWord.Length < 12 ? 1f : 0.8f;

			float letterWidth = rectangleLetter.width * letterScale;
			// This centres the word horizontally in the panel. For a panel 600 wide and letters 40
			// wide, a 5-letter word starts at 200. A 12-letter word is scaled to 0.8, so its
			// letters are 32 wide, it spans 384, and it starts at 108.
			float column = (rectanglePanel.width - rectangleLetter.width * localizedWord.Length * letterScale) / 2;

			foreach (char reqLetter in localizedWord)
			{
				GameObject newLetter = Object.Instantiate(answerLetter);
				newLetter.GetComponent<RectTransform>().transform.SetParent(answerLetter.GetComponent<RectTransform>().transform.parent);
				// Shrunk letters are raised by half of their lost height. At scale 0.8 that is 0.1
				// of the letter height, which keeps them vertically centred in the row.
				newLetter.GetComponent<RectTransform>().position = new Vector3(column + rectanglePanel.x,
					row + (1 - letterScale) * 0.5f * rectangleLetter.height,
					firstAnswerLetterPosition.z);
				newLetter.GetComponent<RectTransform>().localScale = new Vector3(letterScale, letterScale, letterScale);

				newLetter.GetComponent<Button>().onClick.AddListener(() =>
				{
					clickedDelegate(newLetter);
				});

				newLetter.GetComponent<AnswerLetter>().ReqLetter = reqLetter;
				// Spaces become inactive slots that are pre-filled with ' '. They count in the
				// flat list but cannot be filled or clicked.
				if (reqLetter != ' ')
				{
					newLetter.SetActive(true);
					newLetter.GetComponent<AnswerLetter>().Letter = '\0';
				}
				else
				{
					newLetter.SetActive(false);
					newLetter.GetComponent<AnswerLetter>().Letter = ' ';
				}
				letters.Add(newLetter.GetComponent<AnswerLetter>());
				column += letterWidth;
			}

			row -= rectangleLetter.height;
		}
		_letters = letters.AsReadOnly();
	}

	public ReadOnlyCollection<AnswerLetter> Letters
	{
		get
		{
			return _letters;
		}
	}

	/// <summary>
	/// This walks the flat list with a running index that spans all words, so the list must hold
	/// exactly the sum of the word lengths. Empty slots contribute '\0' characters to the returned
	/// strings.
	/// </summary>
	public IList<string> GetInputWords()
	{
		List<string> words = new List<string>();
		for (int i = 0, letterIndex = 0; i < _localizedWords.Count; i++)
		{
			string localizedWord = _localizedWords[i];
			StringBuilder wordBuilder = new StringBuilder();
			for (int j = 0; j < localizedWord.Length; j++)
			{
				wordBuilder.Append(_letters[letterIndex].Letter);
				letterIndex++;
			}
			words.Add(wordBuilder.ToString());
		}

		return words;
	}
}
