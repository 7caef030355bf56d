/// <summary>
/// Tile colour of a hero slot; values 1 to 6 are the tile ids. None and NONE are one value, and
/// its name is None.
/// </summary>
public enum Slot_TilesType
{
	None,
	NONE = None,
	Cloud,
	Meteorit,
	Moon,
	Planet,
	Star,
	Sun
}
