/// <summary>
/// Immutable record of one played round: the game, the question asked, the outcome type and the
/// array of words the player entered, each stored once by the constructor and exposed through
/// getter-only properties.
/// </summary>
public class GameResult
{
	private readonly IGame _game;

	private readonly Question _question;

	private readonly LevelResultType _type;

	private readonly string[] _inputWords;

	public GameResult(IGame game, Question question, LevelResultType type, string[] inputWords)
	{
		this._game = game;
		this._question = question;
		this._type = type;
		this._inputWords = inputWords;
	}

	public IGame Game
	{
		get
		{
			return this._game;
		}
	}

	public Question Question
	{
		get
		{
			return this._question;
		}
	}

	public LevelResultType Type
	{
		get
		{
			return this._type;
		}
	}

	public string[] InputWords
	{
		get
		{
			return this._inputWords;
		}
	}
}
