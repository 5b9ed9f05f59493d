/// <summary>
/// Store products in shop order (the premium shop sorts by it).
/// </summary>
public enum PurchaseType
{
	BigHolidayPack,
	MediumHolidayPack,
	SmallHolidayPack,
	Vip,
	Prem,
	RandomLetterHintPack,
	FirstAndLastHintPack,
	RemoveRedundantHintPack,
	BigRandomLetterHintPack,
	BigFirstAndLastHintPack,
	BigRemoveRedundantHintPack,
	MixedHintPack1,
	MixedHintPack2,
	MixedHintPack3,
	MegaMixedHintPack1,
	MegaMixedHintPack2,
	MegaMixedHintPack3,
	Free
}
