/// <summary>
/// Level mechanic; the type attribute of the level data, NONE when empty. WAR levels load the war
/// scene and PUZZLE levels the puzzle scene.
/// </summary>
public enum Sys_LevelType
{
	NONE,
	NORMAL,
	PUZZLE,
	WAR
}
