/*
 * Sets up the question picture by choosing a frame sprite and a position and size for the picture
 * from the question type. It then decodes the picture from raw JPEG bytes stored as a TextAsset in
 * Resources. The texture and sprite it creates belong to this object and stay alive until Destroy
 * is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuestionImageController
{
    Sprite _questionSprite;

    /// <summary>
    /// Anchored position (x, y) and size (width, height) of the picture for each frame shape.
    /// </summary>
    private readonly Rect _triangleQuestionRect = new Rect(1.57f, 5.3f, 6.49f, 4.66f);
    private readonly Rect _roundQuestionRect = new Rect(1.93f, 5.15f, 5.77f, 5.77f);
    private readonly Rect _rectQuestionRect = new Rect(1.665f, 5.15f, 6.3f, 4.9f);

    public QuestionImageController(Sprite roundShapeSprite, Sprite rectShapeSprite, Sprite triangleShapeSprite, Image imgQuestion, Image imgQuestionShape, Question question)
    {
        // Overall uses the triangle frame; Country, Face and Shadow use the round one; Logic, Eyes
        // and Missing use the rectangle; any other type throws before anything is loaded.
        switch (question.Type)
        {
            case QuestionType.Overall:
                imgQuestionShape.sprite = triangleShapeSprite;
                imgQuestion.GetComponent<RectTransform>().anchoredPosition = new Vector2(_triangleQuestionRect.x, _triangleQuestionRect.y);
                imgQuestion.GetComponent<RectTransform>().sizeDelta = new Vector2(_triangleQuestionRect.width, _triangleQuestionRect.height);
                break;

            case QuestionType.Country:
            case QuestionType.Face:
            case QuestionType.Shadow:
                imgQuestionShape.sprite = roundShapeSprite;
                imgQuestion.GetComponent<RectTransform>().anchoredPosition = new Vector2(_roundQuestionRect.x, _roundQuestionRect.y);
                imgQuestion.GetComponent<RectTransform>().sizeDelta = new Vector2(_roundQuestionRect.width, _roundQuestionRect.height);
                break;

            case QuestionType.Logic:
            case QuestionType.Eyes:
            case QuestionType.Missing:
                imgQuestionShape.sprite = rectShapeSprite;
                imgQuestion.GetComponent<RectTransform>().anchoredPosition = new Vector2(_rectQuestionRect.x, _rectQuestionRect.y);
                imgQuestion.GetComponent<RectTransform>().sizeDelta = new Vector2(_rectQuestionRect.width, _rectQuestionRect.height);
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        TextAsset textureData = Resources.Load("questions/" + question.SpriteName + ".jpg") as TextAsset;
        // The 2×2 size is a placeholder that LoadImage replaces with the decoded image's size.
        var tex = new Texture2D(2, 2);
        tex.LoadImage(textureData.bytes);

        // The sprite covers the whole texture with a centred pivot.
        _questionSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        imgQuestion.GetComponent<Image>().sprite = this._questionSprite;
    }

    /// <summary>
    /// Destroys the sprite made in the constructor and the texture under it.
    /// </summary>
    public void Destroy()
    {
        UnityEngine.Object.Destroy(this._questionSprite.texture);
        UnityEngine.Object.Destroy(this._questionSprite);
    }
}
