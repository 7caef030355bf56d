/// <summary>
/// Level group: the normal map, the hidden levels and the 2-player battle levels. Stored by name,
/// NONE when empty.
/// </summary>
public enum Level_Type
{
	NONE,
	NORMAL,
	HIDDEN,
	BATTLE_WAR
}
