/// <summary>
/// Facebook mission kind; the name is shown on the mission button and names its sprite.
/// </summary>
public enum Facebook_Mission
{
	Share,
	Like,
	Invite
}
