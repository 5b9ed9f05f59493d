/// <summary>
/// Immutable description of one hint type for display: its type, a sprite name and keys for the
/// title, the description and the watch description, all fixed by the constructor and read through
/// getter-only properties.
/// </summary>
public class Hint
{
	private readonly HintType _type;

	private readonly string _spriteName;

	private readonly string _titleKey;

	private readonly string _descriptionKey;

	private readonly string _watchDescriptionKey;

	public Hint(HintType type, string spriteName, string titleKey, string descriptionKey, string watchDescriptionKey)
	{
		this._type = type;
		this._spriteName = spriteName;
		this._watchDescriptionKey = watchDescriptionKey;
		this._descriptionKey = descriptionKey;
		this._titleKey = titleKey;
	}

	public HintType Type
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

	public string WatchDescriptionKey
	{
		get
		{
			return this._watchDescriptionKey;
		}
	}
}
