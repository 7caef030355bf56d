/*
 * Holds a message, an emotion type and a duration as read-only values. The two-argument
 * constructor keeps the default duration of 0.2, and the three-argument one replaces it.
 */
using UnityEngine;

public class AvatarSpiritData  {

	private string message;
	private SpeakEmotion_Type emotionType;
	private float duration = 0.2f;

	public AvatarSpiritData(string message,SpeakEmotion_Type emotionType){
		this.message = message;
		this.emotionType = emotionType;		
	}

	public AvatarSpiritData(string message,SpeakEmotion_Type emotionType,float pduration){
		this.message = message;
		this.emotionType = emotionType;	
		duration = pduration;
	}

	public string Message{get{return message;}}
	public float Duration{get{return duration;}}
	public SpeakEmotion_Type EmotionType{get{return emotionType;}}

	public override string ToString ()
	{
		return string.Format ("[AvatarSpiritData: message={0}, emotionType={1}, duration={2}]", message, emotionType, duration);
	}
	
}
