/// <summary>
/// Builds each inventory slot type's preference key by prefixing its enum name.
/// </summary>
public static class StaticInventorySlotTypeData
{
	public static string GetPrefKey(this InventorySlotType inventorySlotType)
	{
		return "slot_type_" + inventorySlotType;
	}
}
