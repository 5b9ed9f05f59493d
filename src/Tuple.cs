/// <summary>
/// Immutable pair of two values of possibly different types, both fixed by the constructor.
/// </summary>
public class Tuple<U, V>
{
	private readonly U _item1;

	private readonly V _item2;

	public Tuple(U item1, V item2)
	{
		this._item1 = item1;
		this._item2 = item2;
	}

	public U Item1
	{
		get
		{
			return this._item1;
		}
	}

	public V Item2
	{
		get
		{
			return this._item2;
		}
	}
}
