/// <summary>
/// Mode of the mission alert.
/// </summary>
public enum ShowMission_Type
{
	ATTACK,
	CONTINUE,
	SUCCESS,
	FAILED
}
