/*
 * Extends a level tile with a progress bar and a percentage, read once at Start from
 * QuestionsContainer for the tile's question type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProgressLevelItem : LevelItem
{
    private GameObject _progressText;
    private GameObject _progressBar;
    private Vector3 _initProgressBarPosition;

    private void Start()
    {
        // Keeps the check-mark lookup from LevelItem.Start.
        base.Start();

        _progressText = gameObject.transform.FindChild("text_progress").gameObject;
        _progressBar = gameObject.transform.FindChild("image_progress").gameObject;
        // The bar's starting world position is kept so each SetProgress call offsets from it
        // rather than from the last offset.
        _initProgressBarPosition = _progressBar.GetComponent<RectTransform>().position;

        SetProgress(QuestionsContainer.GetProgress(GetQuestionType()));
    }

    private QuestionType GetQuestionType()
    {
        // Exam has no entry here and throws, so this component fits theme tiles only.
        switch (LevelItemType)
        {
            case LevelItemType.Logic:
                return QuestionType.Logic;

            case LevelItemType.Country:
                return QuestionType.Country;

            case LevelItemType.Eye:
                return QuestionType.Eyes;

            case LevelItemType.Face:
                return QuestionType.Face;

            case LevelItemType.Shadow:
                return QuestionType.Shadow;

            case LevelItemType.Missing:
                return QuestionType.Missing;

            case LevelItemType.Overall:
                return QuestionType.Overall;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// NaN becomes 0 and values are clamped to 0..1; the text truncates, so 0.999 shows 99%. The
    /// bar is scaled horizontally by progress and moved right from its start by width × (1 −
    /// progress): at 0.25 with a 200-wide rect the scale is 0.25 and the shift 150.
    /// </summary>
    public void SetProgress(float progress)
    {
        if (float.IsNaN(progress))
        {
            progress = 0;
        }

        progress = Mathf.Clamp(progress, 0, 1);
        _progressText.GetComponent<Text>().text = (int)(progress * 100) + "%";
        RectTransform rect = _progressBar.GetComponent<RectTransform>();
        rect.localScale = new Vector3(progress, 1, 0);
        _progressBar.GetComponent<RectTransform>().position = new Vector3(_initProgressBarPosition.x + rect.rect.width * (1 - progress), _initProgressBarPosition.y, _initProgressBarPosition.z);
    }
}
