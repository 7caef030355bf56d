/// <summary>
/// Item identity; every item Avatar in the buy data names one of these.
/// </summary>
public enum Slot_NaitoItems
{
	None,
	MATCH_BOMB,
	MATCH_CROSS,
	MATCH_FIRECRACKER,
	MATCH_HORIZONTAL,
	MATCH_VERTICAL,
	MATCH_WILDTILE,
	BATTLE_ATOMIC,
	BATTLE_GALE,
	BATTLE_ICEBLAST,
	BATTLE_LIGHTNING,
	BATTLE_RECHARGE,
	BATTLE_RECHARGE_DOUBLE
}
