using UnityEngine;

/// <summary>
/// The "Sound Buttons" master of the sound toggles. slaveClick passes a music or an effects change
/// on to the game's AudioPlayer.
/// </summary>
public class FXToggle : MonoBehaviour
{
	public void slaveClick(soundButtonType type)
	{
		AudioPlayer audio = ZenvirixNaitoManager.Instance.eventManager.AudioScript;
		if (type == soundButtonType.MUSIC_ON || type == soundButtonType.MUSIC_OFF)
			audio.toggleBGM();
		else
			audio.SendMessage("toggleFX");
	}
}
