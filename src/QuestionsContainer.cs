/*
 * Loads the question list for each QuestionType from a JSON text resource and keeps it for the
 * life of the program. GetLevels loads a type on first use and returns the cached list after that.
 * GetProgress divides a hashed stored counter for the type by the length of that list. Each type
 * maps to its own file under model/levels/.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class QuestionsContainer
{
    private static readonly IQuestionLoader QuestionLoader = new JsonFileQuestionLoader();

    /// <summary>
    /// Caches one list per type; entries are never removed, so a type that has loaded is not read
    /// again.
    /// </summary>
    private static readonly Dictionary<QuestionType, ReadOnlyCollection<Question>> Loadedlevels =
        new Dictionary<QuestionType, ReadOnlyCollection<Question>>();

    private static void LoadLevels(QuestionType questionType)
    {
        // If the loader throws, nothing is added, and the next call tries again.
        if (!Loadedlevels.ContainsKey(questionType))
            Loadedlevels.Add(questionType, QuestionLoader.LoadLevels(questionType));
    }

    public static ReadOnlyCollection<Question> GetLevels(QuestionType questionType)
    {
        LoadLevels(questionType);
        return Loadedlevels[questionType];
    }

    public static float GetProgress(QuestionType questionType)
    {
        // Float division: a stored value of 15 with 60 questions gives 0.25. An empty list gives
        // Infinity, or NaN when the stored value is 0.
        return (float)PrefHashedValContainer.GetInt(StaticQuestionTypeData.GetPrefKey(questionType)).Value /
               GetLevels(questionType).Count;
    }


    #region Inner Types

    private interface IQuestionLoader
    {
        ReadOnlyCollection<Question> LoadLevels(QuestionType questionType);
    }

    private class JsonFileQuestionLoader : IQuestionLoader
    {
        private const string Folder = "model/levels/";

        [Serializable]
        private struct LevelJsonWrapper
        {
            public string name;
            public string levelType;
            public string spriteName;
            public string words;

            public LevelJsonWrapper(string name, string levelType, string spriteName, string words)
            {
                this.name = name;
                this.levelType = levelType;
                this.spriteName = spriteName;
                this.words = words;
            }

            public Question GetLevel()
            {
                // Enum.Parse on levelType throws for an unknown name, and nothing catches it here,
                // so one bad entry fails the whole file.
                return new Question(name, (QuestionType)Enum.Parse(typeof(QuestionType), levelType), spriteName, words);
            }
        }

        [Serializable]
        private struct LevelsJsonContainer
        {
            public LevelJsonWrapper[] levels;

            public LevelsJsonContainer(LevelJsonWrapper[] levels)
            {
                this.levels = levels;
            }

            public ReadOnlyCollection<Question> getLevels()
            {
                var items = new List<Question>();

                // Each entry keeps the type written in the file, which is not compared with the
                // type that was requested.
                foreach (var level in levels)
                {
                    items.Add(level.GetLevel());
                }

                return items.AsReadOnly();
            }
        }


        public ReadOnlyCollection<Question> LoadLevels(QuestionType questionType)
        {
            string fileName;
            // Only these seven types have a file; any other value throws before any resource is
            // read.
            switch (questionType)
            {
                case QuestionType.Logic:
                    fileName = "logic";
                    break;
                case QuestionType.Country:
                    fileName = "country";
                    break;
                case QuestionType.Eyes:
                    fileName = "eyes";
                    break;
                case QuestionType.Face:
                    fileName = "face";
                    break;
                case QuestionType.Shadow:
                    fileName = "shadow";
                    break;
                case QuestionType.Missing:
                    fileName = "missing";
                    break;
                case QuestionType.Overall:
                    fileName = "overall";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("questionType", questionType, null);
            }

            // The path is model/levels/ plus the name, without extension, as Resources.Load
            // expects.
            var jsonFile = Resources.Load(Folder + fileName) as TextAsset;
            return JsonUtility.FromJson<LevelsJsonContainer>(jsonFile.text).getLevels();
        }
    }

    #endregion
}
