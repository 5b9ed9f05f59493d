/// <summary>
/// Set of upgrades that gives a bonus when all are worn.
/// </summary>
public enum UpgradeSetType
{
	ChaplinSet,
	ChipSet,
	SantaSet
}
