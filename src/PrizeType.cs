/// <summary>
/// Prize of a wheel segment.
/// </summary>
public enum PrizeType
{
	SmilePlus1,
	SmilePlus2,
	SmilePlus3,
	SmileMinus1,
	SmileMinus2,
	SmileMinus3,
	HintPack1,
	HintPack2,
	HintPack3,
	HintPack4,
	HintPack5,
	HintPack6,
	GoldLens,
	Prem,
	BetterUpgrade
}
