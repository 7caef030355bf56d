/// <summary>
/// Scene now running, from its name.
/// </summary>
public enum Sys_ActiveScreen
{
	NONE,
	MENU,
	PUZZLE,
	WAR,
	OTHER
}
