/// <summary>
/// Goal mode of a puzzle rule; the mode attribute of the level data and the goal icon suffix.
/// </summary>
public enum Sys_PuzzleMode
{
	None,
	MATCH
}
