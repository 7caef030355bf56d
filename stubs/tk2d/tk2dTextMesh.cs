// Stand-in for 2D Toolkit's tk2dTextMesh, see README.
using UnityEngine;

// Nothing is drawn: the text mesh keeps its text and looks (the host's `show` prints the text).
[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour
{
	string m_text = "";
	Color m_color = Color.white;
	Vector3 m_scale = Vector3.one;
	tk2dFontData m_font;
	TextAnchor m_anchor = TextAnchor.LowerLeft;
	float spacing;

	public string text { get { return m_text; } set { m_text = value ?? ""; } }
	public Color color { get { return m_color; } set { m_color = value; } }
	public Vector3 scale { get { return m_scale; } set { m_scale = value; } }
	public tk2dFontData font { get { return m_font; } set { m_font = value; } }
	public TextAnchor anchor { get { return m_anchor; } set { m_anchor = value; } }
	public float Spacing { get { return spacing; } set { spacing = value; } }

	public int SortingOrder
	{
		get { Renderer r = GetComponent<Renderer>(); return r != null ? r.sortingOrder : 0; }
		set { Renderer r = GetComponent<Renderer>(); if (r != null) r.sortingOrder = value; }
	}

	public void MakePixelPerfect() { m_scale = Vector3.one; }

	// There is no mesh to rebuild.
	public void ForceBuild() { }
}
