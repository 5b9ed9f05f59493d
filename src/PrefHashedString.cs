/// <summary>
/// A HashedString tied to a preference name, which calls the supplied change delegate after each
/// assignment to Value.
/// </summary>
public class PrefHashedString : HashedString
{

  public delegate void OnValueChanged(PrefHashedString prefHashedString);

  private readonly string _prefName;

  private readonly OnValueChanged _valueChangedDelegate;

  public PrefHashedString(string value, string hash, string defVal, string prefName, OnValueChanged valueChangedDelegate) : base(value, hash, defVal)
  {
    this._prefName = prefName;
    this._valueChangedDelegate = valueChangedDelegate;
  }

  /// <summary>
  /// Uses the base defaults: an empty value and hash, and default text "0".
  /// </summary>
  public PrefHashedString(string prefName, OnValueChanged valueChangedDelegate)
  {
    this._prefName = prefName;
    this._valueChangedDelegate = valueChangedDelegate;
  }

  public string PrefName
  {
    get
    {
      return this._prefName;
    }
  }

  public override string Value
  {
    get
    {
      return base.Value;
    }
    set
    {
      base.Value = value;
      // Invoked after base.Value has stored the value and hash; the delegate must not be null.
      this._valueChangedDelegate(this);
    }
  }

  /// <summary>
  /// Hash input for the int overload: the preference name, then a fixed prefix, then the number's
  /// text.
  /// </summary>
  protected override string CalcHash(int value)
  {
    return HashedString.CalcHash(this.PrefName + "asd123" + value);
  }
}
