/// <summary>
/// Side of a war object. None means no side, e.g. no winner yet.
/// </summary>
public enum Char_PlayerType
{
	None,
	Player,
	Enemy
}
