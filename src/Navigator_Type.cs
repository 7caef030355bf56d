/// <summary>
/// Menu room behind a navigator button; each one has its own lock.
/// </summary>
public enum Navigator_Type
{
	LEVEL,
	ITEM,
	ATTACKER,
	DEFENDER,
	GENERAL
}
