/*
 * Drives the letter hints of a word puzzle by binding answer slots to matching tiles in the
 * random-letter pool through the game controller's BoundedLetters map. TryUseHint checks the
 * stored count, applies the hint, reports the use and refreshes the three hint buttons.
 * OpenAllLetters and OpenStaticIndexLetters open slots without touching hint counts. Each slot
 * opening goes through OpenAnswerLetter, which marks a slot Blocked once it holds its required
 * letter. GetUnblockedAnswerLetters builds a fresh list of still-unblocked, active slots on each
 * call, so callers can trim it freely.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

public class HintController
{
    private static readonly Color RandomLetterHintColor = new Color32(125, 217, 26, 255);
    private static readonly Color FirstAndLastHintColor = new Color32(95, 73, 191, 255); 
    private static readonly Color UpgradeHintColor = new Color32(255, 217, 0, 255);
    private static readonly Color OpenWordHintColor = new Color32(248, 175, 4, 255);

    private readonly GameHintItem _randomLetterItem;
    private readonly GameHintItem _firstAndLastItem;
    private readonly GameHintItem _removeRedundantItem;
    private readonly IGame _game;

    private readonly ReadOnlyCollection<string> _localizedWords;
    private readonly ReadOnlyCollection<char> _localizedChars;
    private readonly RandomLettersController _randomLettersController;
    private readonly AnswerLettersController _answerLettersController;
    private readonly IGameController _gameController;

    public HintController(GameHintItem randomLetterItem, GameHintItem firstAndLastItem, GameHintItem removeRedundantItem, IGame game, ReadOnlyCollection<string> localizedWords, RandomLettersController randomLettersController, AnswerLettersController answerLettersController, IGameController gameController)
    {
        this._randomLetterItem = randomLetterItem;
        this._firstAndLastItem = firstAndLastItem;
        this._removeRedundantItem = removeRedundantItem;
        this._game = game;
        this._localizedWords = localizedWords;
        this._randomLettersController = randomLettersController;
        this._answerLettersController = answerLettersController;
        this._gameController = gameController;

        // Joins the words and keeps their characters as a multiset of letters the answer needs;
        // GetUnblockedRedundantRandomLetters copies it and uses up one entry per matching tile.
        _localizedChars = new List<char>(StringUtils.Join(string.Empty, _localizedWords).ToCharArray()).AsReadOnly();

        UpdateHintsState();
    }

    /// <summary>
    /// A button is enabled only when its stored count is positive and, for the two letter-opening
    /// hints, when their check finds a slot to open; RemoveRedundant needs only a positive count.
    /// </summary>
    public void UpdateHintsState()
    {
        int randomLetterHintCount = _game.GetHintCount(HintType.RandomLetter);
        _randomLetterItem.SetData(RandomLetterHintCanBeApplied() && randomLetterHintCount > 0, randomLetterHintCount);

        int firstAndLastHintCount = _game.GetHintCount(HintType.FirstAndLast);
        _firstAndLastItem.SetData(FirstAndLastHintCanBeApplied() && firstAndLastHintCount > 0, firstAndLastHintCount);

        int removeRedundantCount = _game.GetHintCount(HintType.RemoveRedundant);
        _removeRedundantItem.SetData(removeRedundantCount > 0, removeRedundantCount);
    }

    public void TryUseHint(HintType hintType)
    {
        if (_game.GetHintCount(hintType) <= 0)
        {
            return;
        }

        // The counters below are reduced after this switch whether or not the RandomLetter or
        // FirstAndLast check let a slot open.
        switch (hintType)
        {
            case HintType.RandomLetter:
                if (RandomLetterHintCanBeApplied())
                {
                    ApplyRandomLetterHint();
                }
                break;

            case HintType.FirstAndLast:
                if (FirstAndLastHintCanBeApplied())
                {
                    ApplyFirstAndLastLetterHint();
                }
                break;

            case HintType.RemoveRedundant:
                // Passing the total tile count lets HideRedundantLetters hide every tile it finds
                // redundant.
                HideRedundantLetters(_randomLettersController.Letters.Count);
                break;

            default:
                throw new ArgumentOutOfRangeException("hintType", hintType, null);
        }

        // The hint type is reported with -1 to the inventory, the hint store and the game, then
        // the buttons are refreshed against the new counts.
        InventoryHelper.AddActiveHintCount(hintType, -1);
        HintHelper.AddHintsCount(hintType, -1);
        _game.OnHintUsed(hintType);

        UpdateHintsState();
    }

    public void OpenAllLetters()
    {
        List<AnswerLetter> answerLetters = GetUnblockedAnswerLetters();
        foreach (AnswerLetter answerLetter in answerLetters)
        {
            OpenAnswerLetter(answerLetter, OpenWordHintColor);
        }

        UpdateHintsState();
    }

    /// <summary>
    /// Picks up to three fixed slot positions by how many slots are unblocked: more than four gives
    /// 1, 3 and the last; exactly four gives 1, 2, 3; fewer gives 0, 1, 2.
    /// </summary>
    public void OpenStaticIndexLetters(int count)
    {
        List<AnswerLetter> answerLetters = GetUnblockedAnswerLetters();

        int[] indexes;
        if (answerLetters.Count > 4)
        {
            indexes = new[] { 1, 3, answerLetters.Count - 1 };
        }
        else if (answerLetters.Count > 3)
        {
            indexes = new[] { 1, 2, 3 };
        }
        else
        {
            indexes = new[] { 0, 1, 2 };
        }

        // Each opened letter is removed from the list, so index i is shifted back by i to keep
        // pointing at the original slot. With six slots a0..a5 and indexes 1, 3, 5, pass 0 takes
        // [1]=a1, pass 1 takes [3-1]=a3, and pass 2 takes [5-2]=a5. The loop ends when count is
        // used up, the indexes run out or the shifted index leaves the shrinking list.
        for (int i = 0; answerLetters.Count > 0 && count > 0 && i < indexes.Length && indexes[i] - i < answerLetters.Count; count--, i++)
        {
            AnswerLetter newOpenedAnswerLetter = answerLetters[indexes[i] - i];
            OpenAnswerLetter(newOpenedAnswerLetter, UpgradeHintColor);
            answerLetters.Remove(newOpenedAnswerLetter);
        }
    }

    private void ApplyRandomLetterHint()
    {
        List<AnswerLetter> answerLetters = GetUnblockedAnswerLetters();
        // Drops the first and last entries of the controller's list; Remove does nothing for an
        // entry already left out as blocked or inactive.
        answerLetters.Remove(_answerLettersController.Letters[0]);
        answerLetters.Remove(_answerLettersController.Letters[_answerLettersController.Letters.Count - 1]);
        // Integer Random.Range excludes its maximum, so any remaining slot can be picked;
        // TryUseHint runs RandomLetterHintCanBeApplied first, which keeps this list non-empty.
        AnswerLetter newOpenedAnswerLetter = answerLetters[UnityEngine.Random.Range(0, answerLetters.Count)];
        OpenAnswerLetter(newOpenedAnswerLetter, RandomLetterHintColor);
    }

    private bool RandomLetterHintCanBeApplied()
    {
        List<AnswerLetter> answerLetters = GetUnblockedAnswerLetters();
        answerLetters.Remove(_answerLettersController.Letters[0]);
        answerLetters.Remove(_answerLettersController.Letters[_answerLettersController.Letters.Count - 1]);
        return answerLetters.Count > 0;
    }

    private void ApplyFirstAndLastLetterHint()
    {
        List<AnswerLetter> answerLetters = GetUnblockedAnswerLetters();
        // With one open letter both calls hit the same slot; the second releases the letter the
        // first placed and places a matching one again.
        OpenAnswerLetter(answerLetters[0], FirstAndLastHintColor);
        OpenAnswerLetter(answerLetters[answerLetters.Count - 1], FirstAndLastHintColor);
    }

    private bool FirstAndLastHintCanBeApplied()
    {
        List<AnswerLetter> answerLetters = GetUnblockedAnswerLetters();
        return answerLetters.Count > 0;
    }

    /// <summary>
    /// Fills one slot with a tile carrying its required letter. A slot already holding an unblocked
    /// tile is freed first; then a free, unblocked tile with that letter is taken, and failing that
    /// a matching tile bound to another slot is moved here, which reopens that other slot. If no
    /// tile matches, the slot stays unbound and unblocked.
    /// </summary>
    private void OpenAnswerLetter(AnswerLetter answerLetter, Color color)
    {
        // if already bounded
        if (_gameController.BoundedLetters.ContainsKey(answerLetter))
        {
            if (_gameController.BoundedLetters[answerLetter].Blocked)
            {
                //already matched
                return;
            }

            // remove from other place, because not blocked
            _gameController.RemoveAnswerLetter(answerLetter);
        }

        bool freeLetterFound = false;

        // first, try to find empty random
        foreach (RandomLetter randomLetter in _randomLettersController.Letters)
        {
            if (randomLetter.Letter == answerLetter.ReqLetter && !_gameController.BoundedLetters.ContainsValue(randomLetter) && !randomLetter.Blocked)
            {
                //empty random is found! adding a match
                _gameController.AddAnswerLetter(answerLetter, randomLetter);
                answerLetter.Blocked = true;
                answerLetter.Text.color = color;
                freeLetterFound = true;
                break;
            }
        }

        // if random is not found - will try to find choosed and reacquire
        if (!freeLetterFound)
        {
            foreach (RandomLetter randomLetter in _randomLettersController.Letters)
            {
                if (Equals(randomLetter.Letter, answerLetter.ReqLetter) && _gameController.BoundedLetters.ContainsValue(randomLetter) && !randomLetter.Blocked)
                {
                    // The slot that held this tile is unbound before the tile is bound here.
                    _gameController.RemoveAnswerLetter(_gameController.BoundedLetters.GetKeyByValue(randomLetter));
                    _gameController.AddAnswerLetter(answerLetter, randomLetter);
                    answerLetter.Blocked = true;
                    answerLetter.Text.color = color;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns a new list on every call, leaving out blocked and inactive slots.
    /// </summary>
    private List<AnswerLetter> GetUnblockedAnswerLetters()
    {
        List<AnswerLetter> answerLetters = new List<AnswerLetter>();
        foreach (AnswerLetter answerLetter in _answerLettersController.Letters)
        {
            if (!answerLetter.Blocked && answerLetter.gameObject.activeSelf)
            {
                answerLetters.Add(answerLetter);
            }
        }

        return answerLetters;
    }

    /// <summary>
    /// Hides up to count redundant tiles in random order; a tile bound to a slot is unbound first,
    /// then set Blocked, which also blanks its text.
    /// </summary>
    public void HideRedundantLetters(int count)
    {
        List<RandomLetter> letters = GetUnblockedRedundantRandomLetters();
        if (letters.Count == 0)
        {
            return;
        }

        letters.Shuffle();

        while (letters.Count > 0 && count > 0)
        {
            RandomLetter letter = letters[0];
            if (_gameController.BoundedLetters.ContainsValue(letter))
            {
                _gameController.RemoveAnswerLetter(_gameController.BoundedLetters.GetKeyByValue(letter));
            }

            letter.Blocked = true;
            letters.Remove(letter);

            count--;
        }
    }

    /// <summary>
    /// The first pass lets each tile use up one matching entry in a copy of the answer characters;
    /// a tile whose letter has no entry left is a candidate if unblocked, and if it is blocked but
    /// bound its letter is noted. The second pass adds one unblocked tile per noted letter.
    /// Example: answer AB with tiles A, B, A, X yields the second A and X.
    /// </summary>
    private List<RandomLetter> GetUnblockedRedundantRandomLetters()
    {
        List<RandomLetter> letters = new List<RandomLetter>();
        List<char> chars = new List<char>(_localizedChars);
        List<char> matchedChars = new List<char>();

        foreach (RandomLetter letter in _randomLettersController.Letters)
        {
            if (chars.Contains(letter.Letter))
            {
                chars.Remove(letter.Letter);
            }
            else if (!letter.Blocked)
            {
                letters.Add(letter);
            }
            else if (_gameController.BoundedLetters.ContainsValue(letter))
            {
                matchedChars.Add(letter.Letter);
            }
        }

        foreach (RandomLetter letter in _randomLettersController.Letters)
        {
            if (matchedChars.Contains(letter.Letter) && !letter.Blocked)
            {
                matchedChars.Remove(letter.Letter);
                letters.Add(letter);
            }
        }

        return letters;
    }
}
