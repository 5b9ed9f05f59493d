/// <summary>
/// Slot of the inventory; enum order is the order active upgrades are listed in.
/// </summary>
public enum InventorySlotType
{
	CommonSlot1,
	CommonSlot2,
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
