public partial class WheelPrize
{
	/// <summary>
	/// Each prize is fixed at construction, and the class exposes only getters.
	/// </summary>
	private readonly PrizeType _type;

	private readonly string _spriteName;

	private readonly string _valueText;

	private readonly string _descriptionKey;

	/// <summary>
	/// Stored as given; nothing here checks its range or normalizes it across prizes.
	/// </summary>
	private readonly float _probability;

	public WheelPrize(PrizeType type, string spriteName, string valueText, string descriptionKey, float probability)
	{
		this._type = type;
		this._spriteName = spriteName;
		this._valueText = valueText;
		this._descriptionKey = descriptionKey;
		this._probability = probability;
	}

	public PrizeType Type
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

	public string ValueText
	{
		get
		{
			return this._valueText;
		}
	}

	public string DescriptionKey
	{
		get
		{
			return this._descriptionKey;
		}
	}

	public float Probability
	{
		get
		{
			return this._probability;
		}
	}

	/// <summary>
	/// Text form with "=" between each key and its quoted value; the description key is left out.
	/// </summary>
	public override string ToString()
	{
		return string.Format("\"prizeType\"=\"{0}\", \"spriteName\"=\"{1}\", \"valueText\"=\"{2}\", \"probability\"=\"{3}\"", new object[]
		{
			this._type,
			this._spriteName,
			this._valueText,
			this._probability
		});
	}
}
