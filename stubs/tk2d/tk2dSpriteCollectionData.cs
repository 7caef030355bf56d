// Stand-in for 2D Toolkit's tk2dSpriteCollectionData, tk2dSpriteDefinition, tk2dFontData and tk2dSpriteAttachPoint, see README.
using UnityEngine;

// A sprite collection; its art is blank, so a sprite set from it may have any name.
public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dFontData : MonoBehaviour { }

public class tk2dSpriteAttachPoint : MonoBehaviour { }
