/// <summary>
/// Place on the mind an upgrade takes; two upgrades of one group cannot be worn together.
/// </summary>
public enum ConflictInventoryGroup
{
	None,
	HeadTop,
	Glasses,
	Mustache,
	RightEye,
	LeftEye
}
