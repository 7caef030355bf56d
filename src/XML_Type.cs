/// <summary>
/// Game data set. The names are the keys of the server version file and the type parameter of
/// its XML download.
/// </summary>
public enum XML_Type
{
	CREATURE,
	BUILDING,
	DEFENDER,
	ITEMPUZZLE,
	BUYDATA,
	LEVEL,
	STORY
}
