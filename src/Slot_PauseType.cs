/// <summary>
/// Pause menu slots, created in this order; each one calls the pause panel method "On" + name.
/// </summary>
public enum Slot_PauseType
{
	RetryPause,
	SoundPause,
	MusicPause,
	HelpPause,
	DictionaryPause,
	QuitPause
}
