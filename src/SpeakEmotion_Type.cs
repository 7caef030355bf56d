/// <summary>
/// Emotion of a spoken line; the emotion attribute of the story data and the suffix of the
/// speaker sprite. None when empty.
/// </summary>
public enum SpeakEmotion_Type
{
	None,
	Happy,
	Grin,
	Attack,
	Confused,
	Cry,
	Furious
}
