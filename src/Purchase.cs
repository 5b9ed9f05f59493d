/// <summary>
/// Immutable catalogue entry for one store purchase: its type, sprite name, title and description
/// keys, store SKU, whether it is consumable, and its price, all fixed by the constructor.
/// </summary>
public class Purchase
{
	private readonly PurchaseType _type;

	private readonly string _spriteName;

	private readonly string _titleKey;

	private readonly string _descriptionKey;

	private readonly string _sku;

	private readonly bool _consumable;

	private readonly float _price;

	public Purchase(PurchaseType type, string spriteName, string titleKey, string descriptionKey, string sku, bool consumable, float price)
	{
		this._type = type;
		this._spriteName = spriteName;
		this._titleKey = titleKey;
		this._descriptionKey = descriptionKey;
		this._sku = sku;
		this._consumable = consumable;
		this._price = price;
	}

	public PurchaseType Type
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

	public string TitleKey
	{
		get
		{
			return this._titleKey;
		}
	}

	public string DescriptionKey
	{
		get
		{
			return this._descriptionKey;
		}
	}

	public string Sku
	{
		get
		{
			return this._sku;
		}
	}

	public bool Consumable
	{
		get
		{
			return this._consumable;
		}
	}

	public float Price
	{
		get
		{
			return this._price;
		}
	}

	/// <summary>
	/// Produces comma-separated "key": value pairs without enclosing braces. The type appears under
	/// "name", while consumable and price are inserted unquoted in their default string forms.
	/// </summary>
	public override string ToString()
	{
		return string.Format("\"name\": \"{0}\", \"spriteName\": \"{1}\", \"titleKey\": \"{2}\", \"descriptionKey\": \"{3}\", \"sku\": \"{4}\", \"consumable\": {5}, \"price\": {6}", new object[]
		{
			this._type,
			this.SpriteName,
			this.TitleKey,
			this.DescriptionKey,
			this.Sku,
			this.Consumable,
			this.Price
		});
	}
}
