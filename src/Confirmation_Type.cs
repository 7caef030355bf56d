/// <summary>
/// Mode of the confirmation window; it picks the title text.
/// </summary>
public enum Confirmation_Type
{
	Confirmation,
	Quit,
	Upgrade
}
