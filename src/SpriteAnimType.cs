/// <summary>
/// Animation state of a war creature.
/// </summary>
public enum SpriteAnimType
{
	IDLE,
	WALK,
	ATTACK,
	HURT,
	DEAD,
	SUMMON
}
