/// <summary>
/// Immutable bundle of progress figures for a finished game: experience added, bonus experience,
/// the experience total before adding, money added and the money total before adding, all fixed by
/// the constructor and read back through getter-only properties.
/// </summary>
public class GameResultGrowth
{
	private readonly int _addedExp;

	private readonly int _bonusExp;

	private readonly int _expBeforeAdding;

	private readonly int _addedMoney;

	private readonly int _moneyBeforeAdding;

	public GameResultGrowth(int addedExp, int bonusExp, int expBeforeAdding, int addedMoney, int moneyBeforeAdding)
	{
		this._addedExp = addedExp;
		this._bonusExp = bonusExp;
		this._expBeforeAdding = expBeforeAdding;
		this._addedMoney = addedMoney;
		this._moneyBeforeAdding = moneyBeforeAdding;
	}

	public int AddedExp
	{
		get
		{
			return this._addedExp;
		}
	}

	public int BonusExp
	{
		get
		{
			return this._bonusExp;
		}
	}

	public int ExpBeforeAdding
	{
		get
		{
			return this._expBeforeAdding;
		}
	}

	public int AddedMoney
	{
		get
		{
			return this._addedMoney;
		}
	}

	public int MoneyBeforeAdding
	{
		get
		{
			return this._moneyBeforeAdding;
		}
	}
}
