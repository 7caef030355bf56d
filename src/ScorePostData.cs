/*
 * Carries a score together with the level number and level type it belongs to. Score and level are
 * fixed at construction, while the level type can still be reassigned afterwards.
 */
using UnityEngine;

public class ScorePostData{
	private long score;
	private int currentLevel;
	private Level_Type currentLevelType;

	public ScorePostData(long score,int currentLevel,Level_Type currentLevelType){
		this.score = score;
		this.currentLevel = currentLevel;		
		this.currentLevelType = currentLevelType;		
	}

	public long Score{get{return score;}}
	public int CurrentLevel{get{return currentLevel;}}
	public Level_Type CurrentLevelType{get{return currentLevelType;} set{currentLevelType = value;}}

	public override string ToString ()
	{
		return string.Format ("[ScorePostData: score={0}, currentLevel={1}, currentLevelType={2}]", score, currentLevel, currentLevelType);
	}
}
