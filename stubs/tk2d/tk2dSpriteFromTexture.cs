// Stand-in for 2D Toolkit's tk2dSpriteFromTexture, see README.
using UnityEngine;

// Shows a texture through the sprite beside it; nothing is drawn here, so it only keeps the texture.
[RequireComponent(typeof(tk2dSprite))]
public class tk2dSpriteFromTexture : MonoBehaviour
{
	Texture m_texture;

	public Texture texture { get { return m_texture; } set { m_texture = value; } }

	public void ForceBuild() { }
}
