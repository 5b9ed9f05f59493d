/// <summary>
/// Kind of slot an upgrade fits; CommonSlot fits either common inventory slot.
/// </summary>
public enum UpgradeSlotType
{
	CommonSlot,
	LensSlot,
	LikeTattooSlot,
	HeartTattooSlot,
	LampTattooSlot,
	CloverTattooSlot,
	DoveTattooSlot,
	YinYangTattooSlot,
	DnaTattooSlot,
	DragonTattooSlot,
	AtomTattooSlot
}
