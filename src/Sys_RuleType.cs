/// <summary>
/// Kind of puzzle rule; the type attribute of the level data. MAXTILE rules limit the tile
/// colours.
/// </summary>
public enum Sys_RuleType
{
	NONE,
	MAXTILE
}
