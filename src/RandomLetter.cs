/*
 * One tile of the letter pool that shows its character, animates it into an answer slot and back,
 * and can be blocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomLetter : MonoBehaviour
{
    private const float AnimTime = 0.1f;

    [SerializeField]
    private Text _text;

    [SerializeField]
    private Image _underscore;

    private char _letter;

    private bool _blocked;

    private Vector3 _textInitPosition;

    public char Letter
    {
        get
        {
            return _letter;
        }
        set
        {
            _letter = value;
            _text.text = _letter.ToString();
        }
    }

    public bool Blocked
    {
        get
        {
            return _blocked;
        }

        set
        {
            _blocked = value;
            if (_blocked)
            {
                // Blocking blanks the shown text while Letter keeps the character; setting Blocked
                // to false does not restore the text.
                _text.text = '\0'.ToString();
            }
        }
    }

    void Start()
    {
        // World position recorded so RemoveLetterFromAnswer can move the text back.
        _textInitPosition = _text.GetComponent<RectTransform>().position;
    }

    public void AddLetterToAnswer(float x, float y, AnswerLetter answerLetter)
    {
        // The slot receives the letter only when the 0.1 s move ends, and the tile's text is
        // hidden at that point.
        _text.GetComponent<Moving>().MoveTo(x, y, AnimTime, () =>
        {
            answerLetter.Letter = _letter;
            _text.gameObject.SetActive(false);
        });
    }

    public void RemoveLetterFromAnswer(AnswerLetter answerLetter)
    {
        // The slot is cleared at once, before the text starts moving back.
        answerLetter.Letter = '\0';
        _text.gameObject.SetActive(true);
        _text.GetComponent<Moving>().MoveTo(_textInitPosition, AnimTime, null);
    }
}
