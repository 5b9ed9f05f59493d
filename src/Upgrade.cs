/// <summary>
/// Immutable shop description of one upgrade: its type, the slot type it occupies, a conflict
/// group, a sprite name, title and description keys, and an integer price. Either constructor fixes
/// every field, and the shorter one leaves the conflict group as None.
/// </summary>
public class Upgrade
{
	private readonly UpgradeType _type;

	private readonly UpgradeSlotType _slotType;

	private readonly ConflictInventoryGroup _conflictInventoryGroup;

	private readonly string _spriteName;

	private readonly string _titleKey;

	private readonly string _descriptionKey;

	private readonly int _price;

	public Upgrade(UpgradeType type, UpgradeSlotType slotType, string spriteName, string titleKey, string descriptionKey, int price)
	{
		this._type = type;
		this._slotType = slotType;
		this._conflictInventoryGroup = ConflictInventoryGroup.None;
		this._spriteName = spriteName;
		this._titleKey = titleKey;
		this._descriptionKey = descriptionKey;
		this._price = price;
	}

	public Upgrade(UpgradeType type, UpgradeSlotType slotType, ConflictInventoryGroup conflictInventoryGroup, string spriteName, string titleKey, string descriptionKey, int price)
	{
		this._type = type;
		this._slotType = slotType;
		this._conflictInventoryGroup = conflictInventoryGroup;
		this._spriteName = spriteName;
		this._titleKey = titleKey;
		this._descriptionKey = descriptionKey;
		this._price = price;
	}

	public UpgradeType Type
	{
		get
		{
			return this._type;
		}
	}

	public UpgradeSlotType SlotType
	{
		get
		{
			return this._slotType;
		}
	}

	public ConflictInventoryGroup ConflictInventoryGroup
	{
		get
		{
			return this._conflictInventoryGroup;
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

	public int Price
	{
		get
		{
			return this._price;
		}
	}

	/// <summary>
	/// Lists the type under "name", then the sprite, title key, description key and price; the slot
	/// type and conflict group are left out.
	/// </summary>
	public override string ToString()
	{
		return string.Format("\"name\": \"{0}\", \"spriteName\": \"{1}\", \"titleKey\": \"{2}\", \"descriptionKey\": \"{3}\", \"price\": {4}", new object[]
		{
			this._type,
			this.SpriteName,
			this.TitleKey,
			this.DescriptionKey,
			this.Price
		});
	}
}
