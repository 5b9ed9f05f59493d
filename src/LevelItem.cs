/*
 * A selectable level tile that shows or hides its check-mark child as Checked changes and builds a
 * new game for its serialized level type.
 */
using System;
using UnityEngine;

public class LevelItem : MonoBehaviour
{
    [SerializeField]
    private LevelItemType _levelItemType;

    private GameObject _checkedImage;
    private bool _checked;

    public LevelItemType LevelItemType
    {
        get
        {
            return _levelItemType;
        }
    }

    public bool Checked
    {
        get
        {
            return _checked;
        }

        set
        {
            _checked = value;
            _checkedImage.SetActive(_checked);
        }
    }

    public void Start()
    {
        // Checked writes to this child, so Checked must not be set before Start runs.
        _checkedImage = this.gameObject.transform.FindChild("checked_image").gameObject;
        Checked = false;
    }

    public IGame GetGame()
    {
        // Exam gets an ExamGame; every other listed type gets a ThemeGame for its matching
        // question type, with Eye mapped to Eyes. Each call returns a new instance, and unlisted
        // types throw.
        switch (_levelItemType)
        {
            case LevelItemType.Exam:
                return new ExamGame();
			
            case LevelItemType.Logic:
                return new ThemeGame(QuestionType.Logic);
			
            case LevelItemType.Country:
                return new ThemeGame(QuestionType.Country);
			
            case LevelItemType.Eye:
                return new ThemeGame(QuestionType.Eyes);
			
            case LevelItemType.Face:
                return new ThemeGame(QuestionType.Face);
			
            case LevelItemType.Shadow:
                return new ThemeGame(QuestionType.Shadow);
			
            case LevelItemType.Missing:
                return new ThemeGame(QuestionType.Missing);
			
            case LevelItemType.Overall:
                return new ThemeGame(QuestionType.Overall);
			
            default:
			    throw new ArgumentOutOfRangeException();
        }
    }
}
