/// <summary>
/// Where a unit moves; parsed by name from the creature XML, None when empty.
/// </summary>
public enum Char_GroundType
{
	None,
	Ground
}
