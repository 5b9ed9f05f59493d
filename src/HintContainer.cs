/*
 * Supplies the fixed catalogue of hints, built in code by a private loader and cached on first
 * request. GetHints and GetHint both load the list lazily, so either may be called first, and
 * later calls return the same read-only collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

public static class HintContainer
{
    private interface IHintLoader
    {
        ReadOnlyCollection<Hint> LoadHints();
    }

    private class HardcodedHintLoader : IHintLoader
    {
        public ReadOnlyCollection<Hint> LoadHints()
        {
            // The catalogue order is set here; the shop re-sorts hints by HintType anyway.
            var hints = new List<Hint>
            {
                new Hint(HintType.RandomLetter, "random_letter",
                    "Hint_random_letter_title", "Hint_random_letter_description",
                    "Hint_random_letter_description_watch"),
                new Hint(HintType.FirstAndLast, "first_and_last",
                    "Hint_first_and_last_title", "Hint_first_and_last_description",
                    "Hint_first_and_last_description_watch"),
                new Hint(HintType.RemoveRedundant, "remove_redundant",
                    "Hint_remove_redundant_title", "Hint_remove_redundant_description",
                    "Hint_remove_redundant_description_watch"),
            };

            return hints.AsReadOnly();
        }
    }

    private static readonly IHintLoader _hintLoader = new HardcodedHintLoader();

    /// <summary>
    /// Null until the first call to GetHints or GetHint fills it.
    /// </summary>
    private static ReadOnlyCollection<Hint> _hints;

    public static ReadOnlyCollection<Hint> GetHints()
    {
        if (_hints == null)
        {
            _hints = _hintLoader.LoadHints();
        }

        return _hints;
    }

    public static Hint GetHint(HintType hintType)
    {
        if (_hints == null)
        {
            _hints = _hintLoader.LoadHints();
        }

        // Yields default(Hint) when no entry has the requested type.
        return _hints.FirstOrDefault(hint => hintType == hint.Type);
    }
}
