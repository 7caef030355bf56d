/// <summary>
/// Mode of the upgrade alert.
/// </summary>
public enum UpgradeAlert_Type
{
	Status,
	Upgrade
}
