using UnityEngine;

/// <summary>
/// The "Sound Buttons" pair of toggles. slaveClick presses the music or the effects button of the
/// given type, so each pair keeps the button pressed last.
/// </summary>
public class FXToggle : MonoBehaviour
{
	public soundButtonType musicButton = soundButtonType.MUSIC_ON;
	public soundButtonType fxButton = soundButtonType.FX_OFF;

	public void slaveClick(soundButtonType type)
	{
		if (type == soundButtonType.MUSIC_ON || type == soundButtonType.MUSIC_OFF)
			musicButton = type;
		else
			fxButton = type;
	}
}
