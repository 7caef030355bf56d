/// <summary>
/// Attack reach of a unit or item; parsed by name from the creature XML, None when empty.
/// </summary>
public enum Char_AttackType
{
	None,
	Melee,
	MiddleRange,
	Range
}
