/*
 * Builds the pool of letter tiles in two centred rows cloned from two template objects. The
 * characters are the answer words without spaces, padded with random alphabet characters to at
 * least 20 and shuffled so no word reads straight through. Each clone reports clicks through the
 * delegate with its own GameObject, and Letters lists the tiles row by row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class RandomLettersController
{
    private const int RandomLettersCount = 20;

    private readonly ReadOnlyCollection<string> _localizedWords;
    private readonly ReadOnlyCollection<RandomLetter> _letters;

    public delegate void OnRandomLetterClicked(GameObject gameObject);

    public RandomLettersController(ReadOnlyCollection<string> localizedWords, GameObject randomLetter1, GameObject randomLetter2, OnRandomLetterClicked clickedDelegate)
    {
        _localizedWords = localizedWords;

        Vector3 randomLetter1InitPosition = randomLetter1.GetComponent<RectTransform>().position;
        // Positions are read before the templates are hidden; clones copy the hidden state and are
        // switched on after setup.
        randomLetter1.SetActive(false);
        Vector3 randomLetter2InitPosition = randomLetter2.GetComponent<RectTransform>().position;
        randomLetter2.SetActive(false);

        var randomChars = GetRandomChars().ToArray();
        List<RandomLetter> letters = new List<RandomLetter>();

        // Characters 0 to 9 fill the first row and 10 to 19 the second.
        PrepareRandomLettersLine(letters, randomLetter1, clickedDelegate, randomLetter1InitPosition, CollectionUtils.SubArray(randomChars, 0, 10));
        PrepareRandomLettersLine(letters, randomLetter2, clickedDelegate, randomLetter2InitPosition, CollectionUtils.SubArray(randomChars, 10, 10));
        _letters = letters.AsReadOnly();
    }

    private void PrepareRandomLettersLine(List<RandomLetter> preparingLetters,
        GameObject originRandomLetter, OnRandomLetterClicked clickedDelegate,
        Vector3 letterInitPosition, char[] chars)
    {
        Rect displayRect = originRandomLetter.GetComponent<RectTransform>().parent.GetComponent<RectTransform>().rect;
        Rect letterRect = originRandomLetter.GetComponent<RectTransform>().rect;

        // Centres the row: an 800-wide display with ten 60-wide tiles starts at 100, each next
        // tile 60 further on, all offset by the display rect's x.
        float nextX = (displayRect.width - (letterRect.width * chars.Length)) / 2;

        foreach (var randomChar in chars)
        {
            GameObject newLetter = Object.Instantiate(originRandomLetter);

            newLetter.GetComponent<RandomLetter>().Letter = randomChar;
            newLetter.GetComponent<RectTransform>().transform.SetParent(originRandomLetter.GetComponent<RectTransform>().transform.parent);
            newLetter.GetComponent<RectTransform>().position = new Vector3(nextX + displayRect.x, letterInitPosition.y, letterInitPosition.z);
            // The lambda captures this iteration's newLetter, so each button reports its own tile.
            newLetter.GetComponent<Button>().onClick.AddListener(() => clickedDelegate(newLetter));
            newLetter.SetActive(true);

            preparingLetters.Add(newLetter.GetComponent<RandomLetter>());
            nextX += letterRect.width;
        }
    }


    public ReadOnlyCollection<RandomLetter> Letters
    {
        get
        {
            return _letters;
        }
    }

    private List<char> GetRandomChars()
    {
        List<char> chars = new List<char>();
        char[] allChars = TextHelper.GetText("alphabet").ToCharArray();

        foreach (string word in _localizedWords)
        {
            chars.AddRange(word.Replace(" ", string.Empty).ToCharArray());
        }

        // Padding only adds characters, so words that already total 20 or more characters get
        // none.
        while (chars.Count < RandomLettersCount)
        {
            // Random.Range with ints excludes the max.
            chars.Add(allChars[Random.Range(0, allChars.Length)]);
        }

        // Reshuffles until none of the words appears as a contiguous run in the joined characters.
        while (true)
        {
            chars.Shuffle();
            string charsString = new string(chars.ToArray());
            if (_localizedWords.All((string word) => !charsString.Contains(word)))
            {
                break;
            }
        }

        return chars;
    }
}
