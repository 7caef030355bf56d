/// <summary>
/// Part of the war day cycle.
/// </summary>
public enum Day
{
	MORNING,
	NIGHT
}
