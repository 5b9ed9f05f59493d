/*
 * Shows the icon for a question type by putting the matching serialized sprite on this object's
 * Image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Guarantees the Image that SetType writes to is present.
/// </summary>
[RequireComponent(typeof(Image))]
public class QuestionTypeImage : MonoBehaviour
{
    [SerializeField]
    private Sprite LogicSprite;
    [SerializeField]
    private Sprite CountrySprite;
    [SerializeField]
    private Sprite EyesSprite;
    [SerializeField]
    private Sprite FaceSprite;
    [SerializeField]
    private Sprite ShadowSprite;
    [SerializeField]
    private Sprite MissingSprite;
    [SerializeField]
    private Sprite OverallSprite;

    public void SetType(QuestionType type)
    {
        Sprite sprite;
        switch (type)
        {
            case QuestionType.Logic:
                sprite = LogicSprite;
                break;

            case QuestionType.Country:
                sprite = CountrySprite;
                break;

            case QuestionType.Eyes:
                sprite = EyesSprite;
                break;

            case QuestionType.Face:
                sprite = FaceSprite;
                break;

            case QuestionType.Shadow:
                sprite = ShadowSprite;
                break;

            case QuestionType.Missing:
                sprite = MissingSprite;
                break;

            case QuestionType.Overall:
                sprite = OverallSprite;
                break;

            default:
                throw new ArgumentOutOfRangeException("type", type, null);
        }

        // SetNativeSize resizes the Image to the sprite's pixel size, so icons of different sizes
        // are not stretched to one box.
        GetComponent<Image>().sprite = sprite;
        GetComponent<Image>().SetNativeSize();
    }
}
