/// <summary>
/// Skill or weapon kind. Each name equals a skill effect prefab name (the war manager parses the
/// prefab names) and the SKILL_ sound of the same name.
/// </summary>
public enum Char_ItemType
{
	None,
	Slash,
	Kick,
	Punch,
	Push,
	Stab,
	Axe,
	Shit,
	Bomb,
	Granade,
	Smoke,
	Melody,
	SoundWave,
	Ball,
	Wind,
	InkBall,
	Atomic,
	Arrow,
	FireArrow,
	Bazooka,
	Bullet1,
	Bullet2,
	Bullet3,
	Lighting,
	IceBlast
}
