/// <summary>
/// A HashedInt tied to a preference name: its hash input includes that name, and every assignment
/// to Value calls the supplied change delegate after the value and hash are stored.
/// </summary>
public class PrefHashedInt : HashedInt
{
	public delegate void OnValueChanged(PrefHashedInt prefHashedInt);

	private readonly string _prefName;

	private readonly OnValueChanged _valueChangedDelegate;

	public PrefHashedInt(int value, string hash, string defVal, string prefName, OnValueChanged valueChangedDelegate) : base(value, hash, defVal)
	{
		this._prefName = prefName;
		this._valueChangedDelegate = valueChangedDelegate;
	}

	/// <summary>
	/// Uses the base defaults: value 0 and default text "0".
	/// </summary>
	public PrefHashedInt(string prefName, OnValueChanged valueChangedDelegate)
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

	public override int Value
	{
		get
		{
			return base.Value;
		}
		set
		{
			base.Value = value;
			// Runs after base.Value, so the delegate sees the new value and hash; the delegate
			// must not be null.
			this._valueChangedDelegate(this);
		}
	}

	protected override string CalcHash(int value)
	{
		return HashedInt.CalcHash(this.PrefName + "asd123" + value);
	}
}
