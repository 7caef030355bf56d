/// <summary>
/// Buttons shown by the mission alert.
/// </summary>
public enum ShowButton_Type
{
	OK,
	CANCEL,
	OK_CANCEL
}
