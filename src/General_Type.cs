/// <summary>
/// Reward kind; the type attribute of rewards in the level and voucher data, NONE when empty.
/// </summary>
public enum General_Type
{
	NONE,
	COINS,
	GEMS,
	ITEM,
	HERO,
	DEFENDER,
	GENERAL,
	SLOT_HERO,
	SLOT_DEFENDER,
	SLOT_ITEM,
	HIDDENSTAGE,
	STAGE,
	UNLOCKROOM
}
