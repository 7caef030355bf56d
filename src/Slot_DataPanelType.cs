/// <summary>
/// Kind of shop data panel; the name is the default label of its buy button.
/// </summary>
public enum Slot_DataPanelType
{
	Buy,
	Upgrade
}
