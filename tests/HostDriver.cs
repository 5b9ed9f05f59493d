using System.Linq;
using System.Text.RegularExpressions;
using Host;

// The host as the play-through tests drive it: commands in turn, the last screen, and what they read off it.
public abstract class HostDriver : TestBase
{
	protected readonly GameHost _host = new GameHost();
	protected string _screen;

	// Runs the commands in turn; returns the last screen.
	protected string Run(params string[] commands)
	{
		foreach (var command in commands) _screen = _host.Run(command);
		return _screen;
	}

	protected string Start() => _screen = _host.Start(DataPath);

	// The Country theme's first question (FRANCE), its inventory's help closed.
	protected string Theme()
	{
		Start();
		Run("call CommonScene.OpenLevelsScene");
		OpenCountry();
		return Run("back");
	}

	// On the level menu: selects the Country tile, then taps it again to play.
	protected string OpenCountry() => Run("call LevelsSceneController.SetSelectedLevel Country", "call LevelsSceneController.SetSelectedLevel Country");

	// The letter row: group 1 a letter's tap number, 2 the letter.
	protected static MatchCollection Letters(string screen) => Regex.Matches(screen, @"_randomLetter\d\(Clone\) \[(\d+)\]\n\s+_text ""(.)""");

	// Taps a letter of the row for each letter of the word.
	protected string Put(string word)
	{
		foreach (char c in word)
			Run("tap " + Letters(_screen).First(m => m.Groups[2].Value == c.ToString()).Groups[1].Value);
		return _screen;
	}

	// The row titled so on the last screen: group 1 its button's tap number, 2 " off" when locked, 3 the next text.
	protected Match Row(string title) =>
		Regex.Match(_screen, "\"" + Regex.Escape(title) + "\"[^\\[]*\\[(\\d+)( off)?\\][^\"]*\"([^\"]*)\"");

	protected string Click(string handler, string title) => Run("call " + handler + " " + Row(title).Groups[1].Value);
}
