/// <summary>
/// Buttons of the "Sound Buttons" toggle.
/// </summary>
public enum soundButtonType
{
	MUSIC_ON,
	MUSIC_OFF,
	FX_ON,
	FX_OFF
}
