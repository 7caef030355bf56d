/// <summary>
/// Kind of loadout slot; stored by name.
/// </summary>
public enum Slot_Type
{
	NONE,
	ATTACKER,
	ITEM,
	ITEM_BATTLE,
	DEFENDER,
	PAUSE,
	TILE,
	DISABLE
}
