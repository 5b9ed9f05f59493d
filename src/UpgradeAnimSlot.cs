/// <summary>
/// Immutable link between an upgrade type and the names used for its animation: a slot name and the
/// attachment, compound attachment and default attachment names. UpgradeAnimSlotContainer stores
/// empty strings for any name an upgrade lacks.
/// </summary>
public class UpgradeAnimSlot
{
	private readonly UpgradeType _upgradeType;

	private readonly string _slotName;

	private readonly string _attachmentName;

	private readonly string _compoundAttachmentName;

	private readonly string _defaultAttachmentName;

	public UpgradeAnimSlot(UpgradeType upgradeType, string slotName, string attachmentName, string compoundAttachmentName, string defaultAttachmentName)
	{
		this._upgradeType = upgradeType;
		this._slotName = slotName;
		this._attachmentName = attachmentName;
		this._compoundAttachmentName = compoundAttachmentName;
		this._defaultAttachmentName = defaultAttachmentName;
	}

	public UpgradeType UpgradeType
	{
		get
		{
			return this._upgradeType;
		}
	}

	public string SlotName
	{
		get
		{
			return this._slotName;
		}
	}

	public string AttachmentName
	{
		get
		{
			return this._attachmentName;
		}
	}

	public string CompoundAttachmentName
	{
		get
		{
			return this._compoundAttachmentName;
		}
	}

	public string DefaultAttachmentName
	{
		get
		{
			return this._defaultAttachmentName;
		}
	}

	/// <summary>
	/// Text form naming each private field with its value, separated by commas without spaces.
	/// </summary>
	public override string ToString()
	{
		return string.Format("_upgradeType={0},_slotName={1},_attachmentName={2},_compoundAttachmentName={3},_defaultAttachmentName={4}", new object[]
		{
			this._upgradeType,
			this._slotName,
			this._attachmentName,
			this._compoundAttachmentName,
			this._defaultAttachmentName
		});
	}
}
