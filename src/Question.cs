/*
 * Immutable description of one question: its name, type, sprite name and a single words string,
 * plus a per-type check of whether it is one-line and a text form.
 */
using System;

public class Question
{
  private readonly string _name;

  private readonly QuestionType _type;

  private readonly string _spriteName;
  
  private readonly string _words;

  public Question(string name, QuestionType type, string spriteName, string words)
  {
    this._name = name;
    this._type = type;
    this._spriteName = spriteName;
    this._words = words;
  }

  public string Name
  {
    get
    {
      return this._name;
    }
  }

  public QuestionType Type
  {
    get
    {
      return this._type;
    }
  }

  public string SpriteName
  {
    get
    {
      return this._spriteName;
    }
  }
  
  public string Words
  {
    get
    {
      return this._words;
    }
  }

  /// <summary>
  /// Six types answer true and Face answers false. Any other QuestionType value throws
  /// ArgumentOutOfRangeException, so a new type needs a case here.
  /// </summary>
  public bool IsOneLine()
  {
    switch (Type)
    {
      case QuestionType.Logic:
      case QuestionType.Country:
      case QuestionType.Eyes:
      case QuestionType.Shadow:
      case QuestionType.Missing:
      case QuestionType.Overall:
          return true;
      
      case QuestionType.Face:
          return false;

      default:
        throw new ArgumentOutOfRangeException();
    }
  }

  /// <summary>
  /// Writes Type under the key "level_type"; the pairs have no enclosing braces.
  /// </summary>
  public override string ToString()
  {
    return string.Format(" \"name\":\"{0}\", \"level_type\":\"{1}\", \"spriteName\":\"{2}\", \"words\":\"{3}\" ", new object[]
    {
      Name,
      Type,
      _spriteName,
      _words
    });
  }
}
