/// <summary>
/// Facing of a unit, or the side an alert slides in from.
/// </summary>
public enum Directions
{
	UP,
	DOWN,
	LEFT,
	RIGHT,
	CENTER
}
