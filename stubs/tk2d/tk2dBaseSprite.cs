// Stand-in for 2D Toolkit's sprites tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite and tk2dClippedSprite, see README.
using UnityEngine;

// Nothing is drawn: a sprite keeps its collection, sprite name, colour, scale and sorting order (on its Renderer,
// as 2D Toolkit's mesh does). Any sprite name is accepted, since the art is blank.
[RequireComponent(typeof(Renderer))]
public abstract class tk2dBaseSprite : MonoBehaviour
{
	tk2dSpriteCollectionData collection;
	string spriteName = "";
	Color m_color = Color.white;
	Vector3 m_scale = Vector3.one;
	tk2dSpriteDefinition definition;

	public tk2dSpriteCollectionData Collection { get { return collection; } set { collection = value; } }
	public Color color { get { return m_color; } set { m_color = value; } }
	public Vector3 scale { get { return m_scale; } set { m_scale = value; } }

	// Flipping mirrors the x scale, as 2D Toolkit does.
	public bool FlipX
	{
		get { return m_scale.x < 0f; }
		set { m_scale.x = value ? -Mathf.Abs(m_scale.x) : Mathf.Abs(m_scale.x); }
	}

	public int SortingOrder
	{
		get { Renderer r = GetComponent<Renderer>(); return r != null ? r.sortingOrder : 0; }
		set { Renderer r = GetComponent<Renderer>(); if (r != null) r.sortingOrder = value; }
	}

	// The definition of the sprite shown now; its name is the name last set.
	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			if (definition == null || definition.name != spriteName) definition = new tk2dSpriteDefinition { name = spriteName };
			return definition;
		}
	}

	public bool SetSprite(string spriteName)
	{
		if (spriteName == null) return false;
		this.spriteName = spriteName;
		return true;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		if (newCollection != null) collection = newCollection;
		return SetSprite(spriteName);
	}

	// Pixel-perfect size is the art's own size: scale one (keeping a flip).
	public void MakePixelPerfect() { m_scale = new Vector3(FlipX ? -1f : 1f, 1f, 1f); }

	// There is no mesh to rebuild.
	public virtual void Build() { }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

// ClipRect is kept (the health bars write its x).
public class tk2dClippedSprite : tk2dBaseSprite
{
	Rect clipRect;

	public Rect ClipRect { get { return clipRect; } set { clipRect = value; } }
}
