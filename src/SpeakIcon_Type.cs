/// <summary>
/// Speaker of a story line; the who attribute of the story data, NONE when empty. Speakers
/// without a sprite of their own are shown as Luna.
/// </summary>
public enum SpeakIcon_Type
{
	NONE,
	LUNA,
	SWORDMAN,
	ARCHER,
	WIZARD,
	CARPENTER,
	MOLE,
	PIRATE,
	BUBA,
	OCTOPUS,
	BUTANK,
	BUBAKING
}
