/// <summary>
/// Kind of war object; the ObjectType attribute of the XML containers, Unknown when empty.
/// </summary>
public enum Char_ObjectCharacterType
{
	Unknown,
	Creature,
	Building,
	Defender
}
