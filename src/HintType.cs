/// <summary>
/// Hint kinds in shop order; the member name keys the saved counts.
/// </summary>
public enum HintType
{
	RandomLetter,
	FirstAndLast,
	RemoveRedundant
}
